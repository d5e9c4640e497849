using System;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using CoreFormModel;
using System.Windows.Controls;
using WinSkattMainClass;

namespace FormsInit
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class P_NORMALUTDFAAB_5_Init : ResourceDictionary, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        /// <summary>
        /// CanvasLoaded - translate a window to a form.
        /// </summary>
        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TabItem tabitem_root = WinSkattMain.Instance.GetRootTabItem();
            TabItem tabitem_sub = WinSkattMain.Instance.GetSubTabItem();

            if (tabitem_root != null && long.Parse(tabitem_sub.Tag.ToString()) == 783020)
            {
                long worksheetNr = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tabitem_root.Name);

                long formId = worksheetNr * 1000 + 20;
                long instanceNr = tabitem_root.Tag == null ? 0 : (long)tabitem_root.Tag;

                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(
                    worksheetNr, instanceNr, formId);

                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(
                    formId, instanceNr, form, sender)
                        as Forms.P_NORMALUTDFAAB_5;

                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(
                        formId, instanceNr, lastFocusedElement, form, sender, e)
                        as Forms.P_NORMALUTDFAAB_5;
                }
            }
        }

        /// <summary>
        /// Forms.P_NORMALUTDFAAB_5 is unloaded
        /// </summary>
        public void
            CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form)
                as Forms.P_NORMALUTDFAAB_5;
        }

        /// <summary>
        /// Property for active form Forms.P_NORMALUTDFAAB_5
        /// </summary>
        public Forms.P_NORMALUTDFAAB_5 ActiveForm
        {
            get
            {
                return form;
            }

            set
            {
                form = value;
            }
        }

        public FormModel Model
        {
            get
            {
                return model;
            }

            set
            {
                model = value;
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/GaltaTra;component/1.%20forms%20xaml/f%c3" +
                    "%a5ab/p_normalutdfaab_5.xaml", System.UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            _contentLoaded = true;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((System.Windows.Controls.Canvas)(target)).Loaded += new System.Windows.RoutedEventHandler(this.CanvasLoaded);
                    ((System.Windows.Controls.Canvas)(target)).Unloaded += new System.Windows.RoutedEventHandler(this.CanvasUnloaded);
                    break;
                default:
                    break;
            }
        }
        private static Forms.P_NORMALUTDFAAB_5 form = null;
        private static FormModel model;
        private bool _contentLoaded;
    }

    /// <summary>
    /// Class for Worksheet Initiation Forms.P_NORMALUTDFAAB_6_Init
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class P_NORMALUTDFAAB_6_Init : ResourceDictionary, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        /// <summary>
        /// CanvasLoaded - translate a window to a form.
        /// </summary>
        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TabItem tabitem_root = WinSkattMain.Instance.GetRootTabItem();
            TabItem tabitem_sub = WinSkattMain.Instance.GetSubTabItem();

            if (tabitem_root != null && long.Parse(tabitem_sub.Tag.ToString()) == 783025)
            {
                long worksheetNr = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tabitem_root.Name);

                long formId = worksheetNr * 1000 + 25;
                long instanceNr = tabitem_root.Tag == null ? 0 : (long)tabitem_root.Tag;

                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(
                    worksheetNr, instanceNr, formId);

                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(
                    formId, instanceNr, form, sender)
                        as Forms.P_NORMALUTDFAAB_6;

                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(
                        formId, instanceNr, lastFocusedElement, form, sender, e)
                        as Forms.P_NORMALUTDFAAB_6;
                }
            }
        }

        /// <summary>
        /// Forms.P_NORMALUTDFAAB_6 is unloaded
        /// </summary>
        public void
            CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form)
                as Forms.P_NORMALUTDFAAB_6;
        }

        /// <summary>
        /// Property for active form Forms.P_NORMALUTDFAAB_6
        /// </summary>
        public Forms.P_NORMALUTDFAAB_6 ActiveForm
        {
            get
            {
                return form;
            }

            set
            {
                form = value;
            }
        }

        public FormModel Model
        {
            get
            {
                return model;
            }

            set
            {
                model = value;
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/GaltaTra;component/1.%20forms%20xaml/f%c3" +
                    "%a5ab/p_normalutdfaab_6.xaml", System.UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            _contentLoaded = true;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((System.Windows.Controls.Canvas)(target)).Loaded += new System.Windows.RoutedEventHandler(this.CanvasLoaded);
                    ((System.Windows.Controls.Canvas)(target)).Unloaded += new System.Windows.RoutedEventHandler(this.CanvasUnloaded);
                    break;
                default:
                    break;
            }
        }
        private static Forms.P_NORMALUTDFAAB_6 form = null;
        private static FormModel model;
        private bool _contentLoaded;
    }

    /// <summary>
    /// Class for Worksheet Initiation Forms.P_NORMALUTDFAAB_7_Init
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class P_NORMALUTDFAAB_7_Init : ResourceDictionary, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        /// <summary>
        /// CanvasLoaded - translate a window to a form.
        /// </summary>
        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TabItem tabitem_root = WinSkattMain.Instance.GetRootTabItem();
            TabItem tabitem_sub = WinSkattMain.Instance.GetSubTabItem();

            if (tabitem_root != null && long.Parse(tabitem_sub.Tag.ToString()) == 783030)
            {
                long worksheetNr = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tabitem_root.Name);

                long formId = worksheetNr * 1000 + 30;
                long instanceNr = tabitem_root.Tag == null ? 0 : (long)tabitem_root.Tag;

                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(
                    worksheetNr, instanceNr, formId);

                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(
                    formId, instanceNr, form, sender)
                        as Forms.P_NORMALUTDFAAB_7;

                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(
                        formId, instanceNr, lastFocusedElement, form, sender, e)
                        as Forms.P_NORMALUTDFAAB_7;
                }
            }
        }

        /// <summary>
        /// Forms.P_NORMALUTDFAAB_7 is unloaded
        /// </summary>
        public void
            CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form)
                as Forms.P_NORMALUTDFAAB_7;
        }

        /// <summary>
        /// Property for active form Forms.P_NORMALUTDFAAB_7
        /// </summary>
        public Forms.P_NORMALUTDFAAB_7 ActiveForm
        {
            get
            {
                return form;
            }

            set
            {
                form = value;
            }
        }

        public FormModel Model
        {
            get
            {
                return model;
            }

            set
            {
                model = value;
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/GaltaTra;component/1.%20forms%20xaml/f%c3" +
                    "%a5ab/p_normalutdfaab_7.xaml", System.UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            _contentLoaded = true;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((System.Windows.Controls.Canvas)(target)).Loaded += new System.Windows.RoutedEventHandler(this.CanvasLoaded);
                    ((System.Windows.Controls.Canvas)(target)).Unloaded += new System.Windows.RoutedEventHandler(this.CanvasUnloaded);
                    break;
                default:
                    break;
            }
        }
        private static Forms.P_NORMALUTDFAAB_7 form = null;
        private static FormModel model;
        private bool _contentLoaded;
    }

    /// <summary>
    /// Class for Worksheet Initiation Forms.P_NORMALUTDFAAB_8_Init
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class P_NORMALUTDFAAB_8_Init : ResourceDictionary, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        /// <summary>
        /// CanvasLoaded - translate a window to a form.
        /// </summary>
        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TabItem tabitem_root = WinSkattMain.Instance.GetRootTabItem();
            TabItem tabitem_sub = WinSkattMain.Instance.GetSubTabItem();

            if (tabitem_root != null && long.Parse(tabitem_sub.Tag.ToString()) == 783035)
            {
                long worksheetNr = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tabitem_root.Name);

                long formId = worksheetNr * 1000 + 35;
                long instanceNr = tabitem_root.Tag == null ? 0 : (long)tabitem_root.Tag;

                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(
                    worksheetNr, instanceNr, formId);

                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(
                    formId, instanceNr, form, sender)
                        as Forms.P_NORMALUTDFAAB_8;

                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(
                        formId, instanceNr, lastFocusedElement, form, sender, e)
                        as Forms.P_NORMALUTDFAAB_8;
                }
            }
        }

        /// <summary>
        /// Forms.P_NORMALUTDFAAB_8 is unloaded
        /// </summary>
        public void
            CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form)
                as Forms.P_NORMALUTDFAAB_8;
        }

        /// <summary>
        /// Property for active form Forms.P_NORMALUTDFAAB_8
        /// </summary>
        public Forms.P_NORMALUTDFAAB_8 ActiveForm
        {
            get
            {
                return form;
            }

            set
            {
                form = value;
            }
        }

        public FormModel Model
        {
            get
            {
                return model;
            }

            set
            {
                model = value;
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/GaltaTra;component/1.%20forms%20xaml/f%c3" +
                    "%a5ab/p_normalutdfaab_8.xaml", System.UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            _contentLoaded = true;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((System.Windows.Controls.Canvas)(target)).Loaded += new System.Windows.RoutedEventHandler(this.CanvasLoaded);
                    ((System.Windows.Controls.Canvas)(target)).Unloaded += new System.Windows.RoutedEventHandler(this.CanvasUnloaded);
                    break;
                default:
                    break;
            }
        }
        private static Forms.P_NORMALUTDFAAB_8 form = null;
        private static FormModel model;
        private bool _contentLoaded;
    }

    /// <summary>
    /// Class for Worksheet Initiation Forms.P_NORMALUTDFAAB_9_Init
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class P_NORMALUTDFAAB_9_Init : ResourceDictionary, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        /// <summary>
        /// CanvasLoaded - translate a window to a form.
        /// </summary>
        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TabItem tabitem_root = WinSkattMain.Instance.GetRootTabItem();
            TabItem tabitem_sub = WinSkattMain.Instance.GetSubTabItem();

            if (tabitem_root != null && long.Parse(tabitem_sub.Tag.ToString()) == 783040)
            {
                long worksheetNr = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tabitem_root.Name);

                long formId = worksheetNr * 1000 + 40;
                long instanceNr = tabitem_root.Tag == null ? 0 : (long)tabitem_root.Tag;

                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(
                    worksheetNr, instanceNr, formId);

                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(
                    formId, instanceNr, form, sender)
                        as Forms.P_NORMALUTDFAAB_9;

                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(
                        formId, instanceNr, lastFocusedElement, form, sender, e)
                        as Forms.P_NORMALUTDFAAB_9;
                }
            }
        }

        /// <summary>
        /// Forms.P_NORMALUTDFAAB_9 is unloaded
        /// </summary>
        public void
            CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form)
                as Forms.P_NORMALUTDFAAB_9;
        }

        /// <summary>
        /// Property for active form Forms.P_NORMALUTDFAAB_9
        /// </summary>
        public Forms.P_NORMALUTDFAAB_9 ActiveForm
        {
            get
            {
                return form;
            }

            set
            {
                form = value;
            }
        }

        public FormModel Model
        {
            get
            {
                return model;
            }

            set
            {
                model = value;
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/GaltaTra;component/1.%20forms%20xaml/f%c3" +
                    "%a5ab/p_normalutdfaab_9.xaml", System.UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            _contentLoaded = true;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((System.Windows.Controls.Canvas)(target)).Loaded += new System.Windows.RoutedEventHandler(this.CanvasLoaded);
                    ((System.Windows.Controls.Canvas)(target)).Unloaded += new System.Windows.RoutedEventHandler(this.CanvasUnloaded);
                    break;
                default:
                    break;
            }
        }
        private static Forms.P_NORMALUTDFAAB_9 form = null;
        private static FormModel model;
        private bool _contentLoaded;
    }

    /// <summary>
    /// Class for Worksheet Initiation Forms.P_NORMALUTDFAAB_10_Init
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class P_NORMALUTDFAAB_10_Init : ResourceDictionary, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        /// <summary>
        /// CanvasLoaded - translate a window to a form.
        /// </summary>
        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TabItem tabitem_root = WinSkattMain.Instance.GetRootTabItem();
            TabItem tabitem_sub = WinSkattMain.Instance.GetSubTabItem();

            if (tabitem_root != null && long.Parse(tabitem_sub.Tag.ToString()) == 783045)
            {
                long worksheetNr = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tabitem_root.Name);

                long formId = worksheetNr * 1000 + 45;
                long instanceNr = tabitem_root.Tag == null ? 0 : (long)tabitem_root.Tag;

                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(
                    worksheetNr, instanceNr, formId);

                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(
                    formId, instanceNr, form, sender)
                        as Forms.P_NORMALUTDFAAB_10;

                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(
                        formId, instanceNr, lastFocusedElement, form, sender, e)
                        as Forms.P_NORMALUTDFAAB_10;
                }
            }
        }

        /// <summary>
        /// Forms.P_NORMALUTDFAAB_10 is unloaded
        /// </summary>
        public void
            CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form)
                as Forms.P_NORMALUTDFAAB_10;
        }

        /// <summary>
        /// Property for active form Forms.P_NORMALUTDFAAB_10
        /// </summary>
        public Forms.P_NORMALUTDFAAB_10 ActiveForm
        {
            get
            {
                return form;
            }

            set
            {
                form = value;
            }
        }

        public FormModel Model
        {
            get
            {
                return model;
            }

            set
            {
                model = value;
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/GaltaTra;component/1.%20forms%20xaml/f%c3" +
                    "%a5ab/p_normalutdfaab_10.xaml", System.UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            _contentLoaded = true;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((System.Windows.Controls.Canvas)(target)).Loaded += new System.Windows.RoutedEventHandler(this.CanvasLoaded);
                    ((System.Windows.Controls.Canvas)(target)).Unloaded += new System.Windows.RoutedEventHandler(this.CanvasUnloaded);
                    break;
                default:
                    break;
            }
        }
        private static Forms.P_NORMALUTDFAAB_10 form = null;
        private static FormModel model;
        private bool _contentLoaded;
    }
    /// <summary>
    /// Class for Worksheet Initiation Forms.P_DEBABHB_1_Init
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class P_DEBABHB_1_Init : ResourceDictionary, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        /// <summary>
        /// CanvasLoaded - translate a window to a form.
        /// </summary>
        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TabItem tabitem_root = WinSkattMain.Instance.GetRootTabItem();

            if (tabitem_root != null)
            {
                long worksheetNr = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tabitem_root.Name);

                long formId = worksheetNr * 1000;
                long instanceNr = tabitem_root.Tag == null ? 0 : (long)tabitem_root.Tag;

                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(
                    worksheetNr, instanceNr, formId);

                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(
                    formId, instanceNr, form, sender)
                        as Forms.P_DEBABHB_1;

                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(
                        formId, instanceNr, lastFocusedElement, form, sender, e)
                        as Forms.P_DEBABHB_1;
                }
            }
        }

        /// <summary>
        /// Forms.P_DEBABHB_1 is unloaded
        /// </summary>
        public void
            CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form)
                as Forms.P_DEBABHB_1;
        }

        /// <summary>
        /// Property for active form Forms.P_DEBABHB_1
        /// </summary>
        public Forms.P_DEBABHB_1 ActiveForm
        {
            get
            {
                return form;
            }

            set
            {
                form = value;
            }
        }

        public FormModel Model
        {
            get
            {
                return model;
            }

            set
            {
                model = value;
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/GaltaTra;component/1.%20forms%20xaml/debiteringsf%c3%b6rteckning/p_debabh" +
                    "b_1.xaml", System.UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            _contentLoaded = true;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((System.Windows.Controls.Canvas)(target)).Loaded += new System.Windows.RoutedEventHandler(this.CanvasLoaded);
                    ((System.Windows.Controls.Canvas)(target)).Unloaded += new System.Windows.RoutedEventHandler(this.CanvasUnloaded);
                    break;
                default:
                    break;
            }
        }
        private static Forms.P_DEBABHB_1 form = null;
        private static FormModel model;
        private bool _contentLoaded;
    }

    /// <summary>
    /// Class for Worksheet Initiation Forms.P_1M_1_Init
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class P_1M_1_Init : ResourceDictionary, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        /// <summary>
        /// CanvasLoaded - translate a window to a form.
        /// </summary>
        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TabItem tabitem_root = WinSkattMain.Instance.GetRootTabItem();
            TabItem tabitem_sub = WinSkattMain.Instance.GetSubTabItem();

            if (tabitem_root != null && long.Parse(tabitem_sub.Tag.ToString()) == 103000)
            {
                long worksheetNr = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tabitem_root.Name);

                long formId = worksheetNr * 1000;
                long instanceNr = tabitem_root.Tag == null ? 0 : (long)tabitem_root.Tag;

                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(
                    worksheetNr, instanceNr, formId);

                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(
                    formId, instanceNr, form, sender)
                        as Forms.P_1M_1;

                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(
                        formId, instanceNr, lastFocusedElement, form, sender, e)
                        as Forms.P_1M_1;
                }
            }
        }

        /// <summary>
        /// Forms.P_1M_1 is unloaded
        /// </summary>
        public void
            CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form)
                as Forms.P_1M_1;
        }

        /// <summary>
        /// Property for active form Forms.P_1M_1
        /// </summary>
        public Forms.P_1M_1 ActiveForm
        {
            get
            {
                return form;
            }

            set
            {
                form = value;
            }
        }

        public FormModel Model
        {
            get
            {
                return model;
            }

            set
            {
                model = value;
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/GaltaTra;component/1.%20forms%20xaml/huvudblanketter/p_1m_1.xaml", System.UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            _contentLoaded = true;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((System.Windows.Controls.Canvas)(target)).Loaded += new System.Windows.RoutedEventHandler(this.CanvasLoaded);
                    ((System.Windows.Controls.Canvas)(target)).Unloaded += new System.Windows.RoutedEventHandler(this.CanvasUnloaded);
                    break;
                default:
                    break;
            }
        }
        private static Forms.P_1M_1 form = null;
        private static FormModel model;
        private bool _contentLoaded;
    }

    /// <summary>
    /// Class for Worksheet Initiation Forms.P_1M_2_Init
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class P_1M_2_Init : ResourceDictionary, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        /// <summary>
        /// CanvasLoaded - translate a window to a form.
        /// </summary>
        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TabItem tabitem_root = WinSkattMain.Instance.GetRootTabItem();
            TabItem tabitem_sub = WinSkattMain.Instance.GetSubTabItem();

            if (tabitem_root != null && long.Parse(tabitem_sub.Tag.ToString()) == 103005)
            {
                long worksheetNr = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tabitem_root.Name);

                long formId = worksheetNr * 1000 + 5;
                long instanceNr = tabitem_root.Tag == null ? 0 : (long)tabitem_root.Tag;

                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(
                    worksheetNr, instanceNr, formId);

                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(
                    formId, instanceNr, form, sender)
                        as Forms.P_1M_2;

                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(
                        formId, instanceNr, lastFocusedElement, form, sender, e)
                        as Forms.P_1M_2;
                }
            }
        }

        /// <summary>
        /// Forms.P_1M_2 is unloaded
        /// </summary>
        public void
            CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form)
                as Forms.P_1M_2;
        }

        /// <summary>
        /// Property for active form Forms.P_1M_2
        /// </summary>
        public Forms.P_1M_2 ActiveForm
        {
            get
            {
                return form;
            }

            set
            {
                form = value;
            }
        }

        public FormModel Model
        {
            get
            {
                return model;
            }

            set
            {
                model = value;
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/GaltaTra;component/1.%20forms%20xaml/huvudblanketter/p_1m_2.xaml", System.UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            _contentLoaded = true;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((System.Windows.Controls.Canvas)(target)).Loaded += new System.Windows.RoutedEventHandler(this.CanvasLoaded);
                    ((System.Windows.Controls.Canvas)(target)).Unloaded += new System.Windows.RoutedEventHandler(this.CanvasUnloaded);
                    break;
                default:
                    break;
            }
        }
        private static Forms.P_1M_2 form = null;
        private static FormModel model;
        private bool _contentLoaded;
    }
}
