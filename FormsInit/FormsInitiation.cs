/*
 * Connects form page classes to canvas load and unload events. On load, each class reads the
 * current root and sub tab from WinSkattMain.Instance. If the sub-tab id matches the fixed number
 * for that page, the class derives the worksheet, instance and form ids. It passes them, with the
 * last focused control id, to GeneralFunctions, first to create the page and then to initialise
 * it. Each Init class keeps its form and model in static fields, so every instance of that class
 * shares one page object. P_CHKWINFAAB_1_Init alone loads without reading any sub tab.
 */
namespace FormsInit
{
    using System.Windows;
    using System.Windows.Controls;

    using CoreEventManager;
    using CoreTableModel;
    using CoreFormModel;
    using CoreWarningManager;
    using CoreInfo;
    using CoreConversionManager;

    using WorksheetInit;

    using WinSkattMainClass;

    //================ P_INGAENDEVARDENFAAB | 1 ================//

    public partial class P_INGAENDEVARDENFAAB_1_Init : ResourceDictionary
    {
        /// <summary>
        /// Static, so every instance of this class shares it. It keeps its value across unload and
        /// reload. CanvasLoaded passes the previous value into OnLoadedCreateInstance and stores
        /// what comes back.
        /// </summary>
        static Forms.P_INGAENDEVARDENFAAB_1 form = null;
        /// <summary>
        /// Static like form, so there is one model per class rather than per instance. Within this
        /// class it is only read and written through the Model property.
        /// </summary>
        static FormModel model;

        public P_INGAENDEVARDENFAAB_1_Init()
        {

        }

        /// <summary>
        /// Runs only when the selected sub tab has id 779000. Any other sub tab or a missing root
        /// tab leaves the stored form as it was. Both tabs are read from WinSkattMain.Instance when
        /// the event fires, not taken from sender.
        /// </summary>
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem RootTabItem = WinSkattMain.Instance.GetRootTabItem();

            TabItem subTabItem = WinSkattMain.Instance.GetSubTabItem();
            // A missing sub tab or Tag skips the load. A non-numeric Tag makes long.Parse throw
            // FormatException.
            if (subTabItem == null || subTabItem.Tag == null) return;
            // Going through ToString and long.Parse accepts any Tag whose text is a whole number,
            // such as the string "779000" or a boxed int. The root Tag below instead needs an
            // exact boxed long.
            string tag = subTabItem.Tag.ToString();
            long currentSubTabId = long.Parse(tag);
            if (RootTabItem != null && currentSubTabId == 779000)
            {
                // The worksheet number is looked up from the root tab's Name. It feeds both formId
                // and the focus lookup, so all three ids describe the same sheet.
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(RootTabItem.Name);
                // The form id is the worksheet number times 1000 plus the page offset,
                // which is 0 here. For example, sheet 3 gives 3000. Other pages of the same sheet
                // add 5, 10 or 15, so up to 1000 ids per sheet stay distinct.
                long formId = worksheetNo * 1000;
                // A missing root Tag falls back to instance 0. A Tag that is not a boxed
                // long throws InvalidCastException at this cast.
                long instanceId = RootTabItem.Tag != null ? (long)RootTabItem.Tag : 0 ;
                // The last focused control is looked up with the same sheet, instance and document
                // ids that the form is bound to. A different id set would restore focus in another
                // page.
                long lastFocusedControlId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                // The previous form goes in, and the result is cast with as. A null result or one
                // of another type sets form to null, and the OnLoaded step below is then skipped.
                form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as Forms.P_INGAENDEVARDENFAAB_1;
                if (form != null)
                {
                    // OnLoaded receives the same formId and instanceId as the create step, plus
                    // the focus id. Its result replaces form again, and a null or differently
                    // typed result clears the stored form.
                    form = GeneralFunctions.OnLoaded(formId, instanceId, lastFocusedControlId, form, sender, e) as Forms.P_INGAENDEVARDENFAAB_1;
                }   
            }
        }

        /// <summary>
        /// Passes the stored form to OnUnloaded and keeps the result cast to this page type. That
        /// form is null if no load matched. The next CanvasLoaded then starts from whatever value
        /// this leaves behind.
        /// </summary>
        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as Forms.P_INGAENDEVARDENFAAB_1;
        }

        /// <summary>
        /// Reads and writes the static field. Setting it through one instance therefore changes
        /// what every instance and the next CanvasLoaded see.
        /// </summary>
        public Forms.P_INGAENDEVARDENFAAB_1 ActiveForm
        {
            get { return form; }
            set { form = value; }
        }

        /// <summary>
        /// Shares one static model across all instances of this class, like ActiveForm.
        /// </summary>
        public FormModel Model
        {
            get { return model; }
            set { model = value; }
        }
    }

    //================ P_CHKWINFAAB | 1 ================//

    public partial class P_CHKWINFAAB_1_Init : ResourceDictionary
    {
        /// <summary>
        /// Shared by every instance of this class through static storage, and carried from one load
        /// to the next.
        /// </summary>
        static Forms.P_CHKWINFAAB_1 form = null;
        static FormModel model;

        public P_CHKWINFAAB_1_Init()
        {

        }

        /// <summary>
        /// Unlike the other pages, this one does not look at the sub tab. Whenever a root tab
        /// exists the form loads with page offset 0, so sheet 4 gives form id 4000.
        /// </summary>
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem RootTabItem = WinSkattMain.Instance.GetRootTabItem();

            // A null root tab is the only case in which this method does nothing.
            if (RootTabItem != null)
            {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(RootTabItem.Name);
                long formId = worksheetNo * 1000;
                // A missing root Tag falls back to instance 0. A Tag that is not a boxed
                // long throws InvalidCastException at this cast.
                long instanceId = RootTabItem.Tag != null ? (long)RootTabItem.Tag : 0 ;
                // The focus lookup uses the same three ids that are then passed to the create and
                // load steps.
                long lastFocusedControlId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                // A null result or one of another type leaves form null and skips the OnLoaded
                // call.
                form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as Forms.P_CHKWINFAAB_1;
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(formId, instanceId, lastFocusedControlId, form, sender, e) as Forms.P_CHKWINFAAB_1;
                }   
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // Stores whatever OnUnloaded returns, so the next load starts from that value.
            form = GeneralFunctions.OnUnloaded(form) as Forms.P_CHKWINFAAB_1;
        }

        /// <summary>
        /// Backed by the static field, so it is shared by all instances.
        /// </summary>
        public Forms.P_CHKWINFAAB_1 ActiveForm
        {
            get { return form; }
            set { form = value; }
        }

        public FormModel Model
        {
            get { return model; }
            set { model = value; }
        }
    }

    //================ P_KAPVINSTFAAB | 1 ================//

    public partial class P_KAPVINSTFAAB_1_Init : ResourceDictionary
    {
        /// <summary>
        /// Static, so one page-1 form is shared by all instances. Pages 2 and 3 keep their own
        /// fields in their own classes.
        /// </summary>
        static Forms.P_KAPVINSTFAAB_1 form = null;
        static FormModel model;

        public P_KAPVINSTFAAB_1_Init()
        {

        }

        /// <summary>
        /// Loads only for sub tab 781000. Pages 2 and 3 of this form are gated on 781005 and 781010
        /// in their own Init classes, so a selected sub tab starts at most one of the three.
        /// </summary>
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem RootTabItem = WinSkattMain.Instance.GetRootTabItem();

            TabItem subTabItem = WinSkattMain.Instance.GetSubTabItem();
            // A missing sub tab or Tag skips the load; a non-numeric Tag makes the parse throw.
            if (subTabItem == null || subTabItem.Tag == null) return;
            string tag = subTabItem.Tag.ToString();
            long currentSubTabId = long.Parse(tag);
            // The sub-tab id 781000 pairs with offset 0 in the form id. Page 2 uses
            // 781005 with offset 5, and page 3 uses 781010 with offset 10. Keep the two numbers in
            // step when adding a page.
            if (RootTabItem != null && currentSubTabId == 781000)
            {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(RootTabItem.Name);
                // Page 1 uses offset 0, so sheet 6 gives 6000.
                long formId = worksheetNo * 1000;
                // This is an unboxing cast, so a Tag that holds a boxed int rather than a long
                // also fails here.
                long instanceId = RootTabItem.Tag != null ? (long)RootTabItem.Tag : 0;
                long lastFocusedControlId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                // A null or differently typed result clears form and skips OnLoaded.
                form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as Forms.P_KAPVINSTFAAB_1;
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(formId, instanceId, lastFocusedControlId, form, sender, e) as Forms.P_KAPVINSTFAAB_1;
                }   
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // Keeps the cast result of OnUnloaded as the starting form for the next load.
            form = GeneralFunctions.OnUnloaded(form) as Forms.P_KAPVINSTFAAB_1;
        }

        /// <summary>
        /// Backed by the static field, so it is shared by all instances.
        /// </summary>
        public Forms.P_KAPVINSTFAAB_1 ActiveForm
        {
            get { return form; }
            set { form = value; }
        }

        public FormModel Model
        {
            get { return model; }
            set { model = value; }
        }
    }

    //================ P_KAPVINSTFAAB | 2 ================//

    public partial class P_KAPVINSTFAAB_2_Init : ResourceDictionary
    {
        static Forms.P_KAPVINSTFAAB_2 form = null;
        static FormModel model;

        public P_KAPVINSTFAAB_2_Init()
        {

        }

        /// <summary>
        /// Page 2 of KAPVINSTFAAB runs only when the sub tab id is 781005.
        /// </summary>
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem RootTabItem = WinSkattMain.Instance.GetRootTabItem();

            TabItem subTabItem = WinSkattMain.Instance.GetSubTabItem();
            // A missing sub tab or Tag skips the load; a non-numeric Tag makes the parse throw.
            if (subTabItem == null || subTabItem.Tag == null) return;
            string tag = subTabItem.Tag.ToString();
            long currentSubTabId = long.Parse(tag);
            if (RootTabItem != null && currentSubTabId == 781005)
            {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(RootTabItem.Name);
                // Sheet 6 gives 6005, one id per offset above page 1's 6000. The focus lookup and
                // GeneralFunctions therefore address a document separate from page 1's under the
                // same sheet and instance.
                long formId = worksheetNo * 1000 + 5;
                long instanceId = RootTabItem.Tag != null ? (long)RootTabItem.Tag : 0;
                long lastFocusedControlId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                // A null or differently typed result clears form and skips OnLoaded.
                form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as Forms.P_KAPVINSTFAAB_2;
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(formId, instanceId, lastFocusedControlId, form, sender, e) as Forms.P_KAPVINSTFAAB_2;
                }   
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // Keeps the cast result of OnUnloaded for the next load.
            form = GeneralFunctions.OnUnloaded(form) as Forms.P_KAPVINSTFAAB_2;
        }

        public Forms.P_KAPVINSTFAAB_2 ActiveForm
        {
            get { return form; }
            set { form = value; }
        }

        public FormModel Model
        {
            get { return model; }
            set { model = value; }
        }
    }

    //================ P_KAPVINSTFAAB | 3 ================//

    public partial class P_KAPVINSTFAAB_3_Init : ResourceDictionary
    {
        static Forms.P_KAPVINSTFAAB_3 form = null;
        static FormModel model;

        public P_KAPVINSTFAAB_3_Init()
        {

        }

        /// <summary>
        /// Page 3 of KAPVINSTFAAB runs only when the sub tab id is 781010.
        /// </summary>
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem RootTabItem = WinSkattMain.Instance.GetRootTabItem();

            TabItem subTabItem = WinSkattMain.Instance.GetSubTabItem();
            // A missing sub tab or Tag skips the load; a non-numeric Tag makes the parse throw.
            if (subTabItem == null || subTabItem.Tag == null) return;
            string tag = subTabItem.Tag.ToString();
            long currentSubTabId = long.Parse(tag);
            if (RootTabItem != null && currentSubTabId == 781010)
            {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(RootTabItem.Name);
                // Offset 10 makes sheet 6 give 6010, apart from 6000 and 6005 for pages 1 and 2.
                long formId = worksheetNo * 1000 + 10;
                long instanceId = RootTabItem.Tag != null ? (long)RootTabItem.Tag : 0 ;
                long lastFocusedControlId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                // A null or differently typed result clears form and skips OnLoaded.
                form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as Forms.P_KAPVINSTFAAB_3;
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(formId, instanceId, lastFocusedControlId, form, sender, e) as Forms.P_KAPVINSTFAAB_3;
                }   
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // Keeps the cast result of OnUnloaded for the next load.
            form = GeneralFunctions.OnUnloaded(form) as Forms.P_KAPVINSTFAAB_3;
        }

        public Forms.P_KAPVINSTFAAB_3 ActiveForm
        {
            get { return form; }
            set { form = value; }
        }

        public FormModel Model
        {
            get { return model; }
            set { model = value; }
        }
    }

    //================ P_NORMALUTDFAAB | 1 ================//

    public partial class P_NORMALUTDFAAB_1_Init : ResourceDictionary
    {
        /// <summary>
        /// Static, so it is shared by all instances. Each of the four NORMALUTDFAAB pages has its
        /// own field.
        /// </summary>
        static Forms.P_NORMALUTDFAAB_1 form = null;
        static FormModel model;

        public P_NORMALUTDFAAB_1_Init()
        {

        }

        /// <summary>
        /// Page 1 of NORMALUTDFAAB runs only when the sub tab id is 783000. The other three pages
        /// are gated on 783005, 783010 and 783015.
        /// </summary>
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem RootTabItem = WinSkattMain.Instance.GetRootTabItem();

            TabItem subTabItem = WinSkattMain.Instance.GetSubTabItem();
            // A missing sub tab or Tag skips the load; a non-numeric Tag makes the parse throw.
            if (subTabItem == null || subTabItem.Tag == null) return;
            string tag = subTabItem.Tag.ToString();
            long currentSubTabId = long.Parse(tag);
            if (RootTabItem != null && currentSubTabId == 783000)
            {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(RootTabItem.Name);
                // Offset 0, so sheet 2 gives 2000.
                long formId = worksheetNo * 1000;
                // A missing root Tag means instance 0, and any Tag other than a boxed long throws
                // at the cast.
                long instanceId = RootTabItem.Tag != null ? (long)RootTabItem.Tag : 0;
                long lastFocusedControlId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                // A null or differently typed result clears form and skips OnLoaded.
                form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as Forms.P_NORMALUTDFAAB_1;
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(formId, instanceId, lastFocusedControlId, form, sender, e) as Forms.P_NORMALUTDFAAB_1;
                }   
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // Keeps the cast result of OnUnloaded for the next load.
            form = GeneralFunctions.OnUnloaded(form) as Forms.P_NORMALUTDFAAB_1;
        }

        public Forms.P_NORMALUTDFAAB_1 ActiveForm
        {
            get { return form; }
            set { form = value; }
        }

        public FormModel Model
        {
            get { return model; }
            set { model = value; }
        }
    }

    //================ P_NORMALUTDFAAB | 2 ================//

    public partial class P_NORMALUTDFAAB_2_Init : ResourceDictionary
    {
        static Forms.P_NORMALUTDFAAB_2 form = null;
        static FormModel model;

        public P_NORMALUTDFAAB_2_Init()
        {

        }

        /// <summary>
        /// Page 2 of NORMALUTDFAAB runs only when the sub tab id is 783005.
        /// </summary>
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem RootTabItem = WinSkattMain.Instance.GetRootTabItem();

            TabItem subTabItem = WinSkattMain.Instance.GetSubTabItem();
            // A missing sub tab or Tag skips the load; a non-numeric Tag makes the parse throw.
            if (subTabItem == null || subTabItem.Tag == null) return;
            string tag = subTabItem.Tag.ToString();
            long currentSubTabId = long.Parse(tag);
            if (RootTabItem != null && currentSubTabId == 783005)
            {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(RootTabItem.Name);
                // Offset 5, so sheet 2 gives 2005.
                long formId = worksheetNo * 1000 + 5;
                long instanceId = RootTabItem.Tag != null ? (long)RootTabItem.Tag : 0;
                long lastFocusedControlId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                // A null or differently typed result clears form and skips OnLoaded.
                form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as Forms.P_NORMALUTDFAAB_2;
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(formId, instanceId, lastFocusedControlId, form, sender, e) as Forms.P_NORMALUTDFAAB_2;
                }   
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // Keeps the cast result of OnUnloaded for the next load.
            form = GeneralFunctions.OnUnloaded(form) as Forms.P_NORMALUTDFAAB_2;
        }

        public Forms.P_NORMALUTDFAAB_2 ActiveForm
        {
            get { return form; }
            set { form = value; }
        }

        public FormModel Model
        {
            get { return model; }
            set { model = value; }
        }
    }

    //================ P_NORMALUTDFAAB | 3 ================//

    public partial class P_NORMALUTDFAAB_3_Init : ResourceDictionary
    {
        static Forms.P_NORMALUTDFAAB_3 form = null;
        static FormModel model;

        public P_NORMALUTDFAAB_3_Init()
        {

        }

        /// <summary>
        /// Page 3 of NORMALUTDFAAB runs only when the sub tab id is 783010.
        /// </summary>
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem RootTabItem = WinSkattMain.Instance.GetRootTabItem();

            TabItem subTabItem = WinSkattMain.Instance.GetSubTabItem();
            // A missing sub tab or Tag skips the load; a non-numeric Tag makes the parse throw.
            if (subTabItem == null || subTabItem.Tag == null) return;
            string tag = subTabItem.Tag.ToString();
            long currentSubTabId = long.Parse(tag);
            if (RootTabItem != null && currentSubTabId == 783010)
            {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(RootTabItem.Name);
                // Offset 10, so sheet 2 gives 2010.
                long formId = worksheetNo * 1000 + 10;
                long instanceId = RootTabItem.Tag != null ? (long)RootTabItem.Tag : 0 ;
                long lastFocusedControlId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                // A null or differently typed result clears form and skips OnLoaded.
                form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as Forms.P_NORMALUTDFAAB_3;
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(formId, instanceId, lastFocusedControlId, form, sender, e) as Forms.P_NORMALUTDFAAB_3;
                }   
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // Keeps the cast result of OnUnloaded for the next load.
            form = GeneralFunctions.OnUnloaded(form) as Forms.P_NORMALUTDFAAB_3;
        }

        public Forms.P_NORMALUTDFAAB_3 ActiveForm
        {
            get { return form; }
            set { form = value; }
        }

        public FormModel Model
        {
            get { return model; }
            set { model = value; }
        }
    }

    //================ P_NORMALUTDFAAB | 4 ================//

    public partial class P_NORMALUTDFAAB_4_Init : ResourceDictionary
    {
        static Forms.P_NORMALUTDFAAB_4 form = null;
        static FormModel model;

        public P_NORMALUTDFAAB_4_Init()
        {

        }

        /// <summary>
        /// Page 4 of NORMALUTDFAAB runs only when the sub tab id is 783015, the highest offset in
        /// this file.
        /// </summary>
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem RootTabItem = WinSkattMain.Instance.GetRootTabItem();

            TabItem subTabItem = WinSkattMain.Instance.GetSubTabItem();
            // A missing sub tab or Tag skips the load; a non-numeric Tag makes the parse throw.
            if (subTabItem == null || subTabItem.Tag == null) return;
            string tag = subTabItem.Tag.ToString();
            long currentSubTabId = long.Parse(tag);
            if (RootTabItem != null && currentSubTabId == 783015)
            {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(RootTabItem.Name);
                // Sheet 2 gives 2015. Offsets stay well below 1000, so sheet 3 still begins at
                // 3000 with no overlap.
                long formId = worksheetNo * 1000 + 15;
                long instanceId = RootTabItem.Tag != null ? (long)RootTabItem.Tag : 0 ;
                long lastFocusedControlId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                // A null or differently typed result clears form and skips OnLoaded.
                form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as Forms.P_NORMALUTDFAAB_4;
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(formId, instanceId, lastFocusedControlId, form, sender, e) as Forms.P_NORMALUTDFAAB_4;
                }   
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // Keeps the cast result of OnUnloaded for the next load.
            form = GeneralFunctions.OnUnloaded(form) as Forms.P_NORMALUTDFAAB_4;
        }

        /// <summary>
        /// Backed by the static field, so a value set through any instance is what the next load
        /// and unload work on.
        /// </summary>
        public Forms.P_NORMALUTDFAAB_4 ActiveForm
        {
            get { return form; }
            set { form = value; }
        }

        /// <summary>
        /// One model per class, shared through the static field.
        /// </summary>
        public FormModel Model
        {
            get { return model; }
            set { model = value; }
        }
    }
}
