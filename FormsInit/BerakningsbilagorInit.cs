namespace FormsInit
{
    using Forms;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Resources;
    using WorksheetInit;
    using CoreEventManager;
    using CoreFormModel;
    using CoreInfo;
    using WinSkattMainClass;

    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public class P_BBF_1_Init : ResourceDictionary, IComponentConnector, IStyleConnector
    {
        private static FormModel model = default(FormModel);
        private static P_BBF_1 form = null;
        private bool _contentLoaded;

        public P_BBF_1_Init()
        {

        }
        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TabItem _root = WinSkattMain.Instance.GetRootTabItem();
            if (_root != null)
            {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(_root.Name);
                long formId = worksheetNo * 1000;
                long instanceId = _root.Tag != null ? (long)_root.Tag : 0;
                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as P_BBF_1;
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(
                        formId,
                        instanceId,
                        lastFocusedElement,
                        form,
                        sender,
                        e) as P_BBF_1;
                }
            }
        }

        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as P_BBF_1;
        }

        public P_BBF_1 ActiveForm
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

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            Uri resourceLocator = new Uri("/GaltaTra;component/1.%20forms%20xaml/ber%c3%a4kningsbilagor/p_bbf_1.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0"), DebuggerNonUserCode, EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            this._contentLoaded = true;
        }

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IStyleConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((System.Windows.Controls.Canvas)target).Loaded += new RoutedEventHandler(this.CanvasLoaded);
                    ((System.Windows.Controls.Canvas)target).Unloaded += new RoutedEventHandler(this.CanvasUnloaded);
                    return;
            }
        }
    }

    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public class P_BBLS_1_Init : ResourceDictionary, IComponentConnector, IStyleConnector
    {
        private static FormModel model = default(FormModel);
        private static P_BBLS_1 form = null;
        private bool _contentLoaded;

        public P_BBLS_1_Init()
        {

        }
        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TabItem _root = WinSkattMain.Instance.GetRootTabItem();
            TabItem _sub = WinSkattMain.Instance.GetSubTabItem();
            if (_root != null && long.Parse(_sub.Tag.ToString()) == 660000)
            {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(_root.Name);
                long formId = worksheetNo * 1000;
                long instanceId = _root.Tag != null ? (long)_root.Tag : 0;
                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as P_BBLS_1;
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(
                        formId,
                        instanceId,
                        lastFocusedElement,
                        form,
                        sender,
                        e) as P_BBLS_1;
                }
            }
        }

        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as P_BBLS_1;
        }

        public P_BBLS_1 ActiveForm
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

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            Uri resourceLocator = new Uri("/GaltaTra;component/1.%20forms%20xaml/ber%c3%a4kningsbilagor/p_bbls_1.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            this._contentLoaded = true;
        }

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0"), DebuggerNonUserCode, EditorBrowsable(EditorBrowsableState.Never)]
        void IStyleConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((System.Windows.Controls.Canvas)target).Loaded += new RoutedEventHandler(this.CanvasLoaded);
                    ((System.Windows.Controls.Canvas)target).Unloaded += new RoutedEventHandler(this.CanvasUnloaded);
                    return;
            }
        }
    }

    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public class P_BBLS_2_Init : ResourceDictionary, IComponentConnector, IStyleConnector
    {
        private static FormModel model = default(FormModel);
        private static P_BBLS_2 form = null;
        private bool _contentLoaded;

        public P_BBLS_2_Init()
        {

        }
        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TabItem _root = WinSkattMain.Instance.GetRootTabItem();
            TabItem _sub = WinSkattMain.Instance.GetSubTabItem();
            if (_root != null && long.Parse(_sub.Tag.ToString()) == 660005)
            {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(_root.Name);
                long formId = worksheetNo * 1000 + 5;
                long instanceId = _root.Tag != null ? (long)_root.Tag : 0;
                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as P_BBLS_2;
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(
                        formId,
                        instanceId,
                        lastFocusedElement,
                        form,
                        sender,
                        e) as P_BBLS_2;
                }
            }
        }

        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as P_BBLS_2;
        }

        public P_BBLS_2 ActiveForm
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

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            Uri resourceLocator = new Uri("/GaltaTra;component/1.%20forms%20xaml/ber%c3%a4kningsbilagor/p_bbls_2.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            this._contentLoaded = true;
        }

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode]
        void IStyleConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((System.Windows.Controls.Canvas)target).Loaded += new RoutedEventHandler(this.CanvasLoaded);
                    ((System.Windows.Controls.Canvas)target).Unloaded += new RoutedEventHandler(this.CanvasUnloaded);
                    return;
            }
        }
    }

    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public class P_BPR_1_Init : ResourceDictionary, IComponentConnector, IStyleConnector
    {
        private static FormModel model = default(FormModel);
        private static P_BPR_1 form = null;
        private bool _contentLoaded;

        public P_BPR_1_Init()
        {

        }
        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TabItem _root = WinSkattMain.Instance.GetRootTabItem();
            if (_root != null)
            {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(_root.Name);
                long formId = worksheetNo * 1000;
                long instanceId = _root.Tag != null ? (long)_root.Tag : 0;
                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as P_BPR_1;
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(
                        formId,
                        instanceId,
                        lastFocusedElement,
                        form,
                        sender,
                        e) as P_BPR_1;
                }
            }
        }


        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as P_BPR_1;
        }

        public P_BPR_1 ActiveForm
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

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            Uri resourceLocator = new Uri("/GaltaTra;component/1.%20forms%20xaml/ber%c3%a4kningsbilagor/p_bpr_1.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            this._contentLoaded = true;
        }

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IStyleConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((System.Windows.Controls.Canvas)target).Loaded += new RoutedEventHandler(this.CanvasLoaded);
                    ((System.Windows.Controls.Canvas)target).Unloaded += new RoutedEventHandler(this.CanvasUnloaded);
                    return;
            }
        }
    }

    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public class P_BDF_1_Init : ResourceDictionary, IComponentConnector, IStyleConnector
    {
        private static FormModel model = default(FormModel);
        private static P_BDF_1 form = null;
        private bool _contentLoaded;

        public P_BDF_1_Init()
        {

        }
        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TabItem _root = WinSkattMain.Instance.GetRootTabItem();
            if (_root != null)
            {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(_root.Name);
                long formId = worksheetNo * 1000;
                long instanceId = _root.Tag != null ? (long)_root.Tag : 0;
                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as P_BDF_1;
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(
                        formId,
                        instanceId,
                        lastFocusedElement,
                        form,
                        sender,
                        e) as P_BDF_1;
                }
            }
        }

        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as P_BDF_1;
        }

        public P_BDF_1 ActiveForm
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

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            Uri resourceLocator = new Uri("/GaltaTra;component/1.%20forms%20xaml/ber%c3%a4kningsbilagor/p_bdf_1.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            this._contentLoaded = true;
        }

        [DebuggerNonUserCode, EditorBrowsable(EditorBrowsableState.Never), GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IStyleConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((System.Windows.Controls.Canvas)target).Loaded += new RoutedEventHandler(this.CanvasLoaded);
                    ((System.Windows.Controls.Canvas)target).Unloaded += new RoutedEventHandler(this.CanvasUnloaded);
                    return;
            }
        }
    }

    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public class P_BFU_1_Init : ResourceDictionary, IComponentConnector, IStyleConnector
    {
        private static FormModel model = default(FormModel);
        private static P_BFU_1 form = null;
        private bool _contentLoaded;

        public P_BFU_1_Init()
        {

        }
        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TabItem _root = WinSkattMain.Instance.GetRootTabItem();
            if (_root != null)
            {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(_root.Name);
                long formId = worksheetNo * 1000;
                long instanceId = _root.Tag != null ? (long)_root.Tag : 0;
                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as P_BFU_1;
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(
                        formId,
                        instanceId,
                        lastFocusedElement,
                        form,
                        sender,
                        e) as P_BFU_1;
                }
            }
        }

        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as P_BFU_1;
        }

        public P_BFU_1 ActiveForm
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

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            Uri resourceLocator = new Uri("/GaltaTra;component/1.%20forms%20xaml/ber%c3%a4kningsbilagor/p_bfu_1.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            this._contentLoaded = true;
        }

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IStyleConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((System.Windows.Controls.Canvas)target).Loaded += new RoutedEventHandler(this.CanvasLoaded);
                    ((System.Windows.Controls.Canvas)target).Unloaded += new RoutedEventHandler(this.CanvasUnloaded);
                    return;
            }
        }
    }

    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public class P_BJB_1_Init : ResourceDictionary, IComponentConnector, IStyleConnector
    {
        private static FormModel model = default(FormModel);
        private static P_BJB_1 form = null;
        private bool _contentLoaded;

        public P_BJB_1_Init()
        {

        }
        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TabItem _root = WinSkattMain.Instance.GetRootTabItem();
            TabItem _sub = WinSkattMain.Instance.GetSubTabItem();
            if (_root != null && long.Parse(_sub.Tag.ToString()) == 530000)
            {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(_root.Name);
                long formId = worksheetNo * 1000;
                long instanceId = _root.Tag != null ? (long)_root.Tag : 0;
                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as P_BJB_1;
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(
                        formId,
                        instanceId,
                        lastFocusedElement,
                        form,
                        sender,
                        e) as P_BJB_1;
                }
            }
        }

        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as P_BJB_1;
        }

        public P_BJB_1 ActiveForm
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

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            Uri resourceLocator = new Uri("/GaltaTra;component/1.%20forms%20xaml/ber%c3%a4kningsbilagor/p_bjb_1.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            this._contentLoaded = true;
        }

        [DebuggerNonUserCode, EditorBrowsable(EditorBrowsableState.Never), GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IStyleConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((System.Windows.Controls.Canvas)target).Loaded += new RoutedEventHandler(this.CanvasLoaded);
                    ((System.Windows.Controls.Canvas)target).Unloaded += new RoutedEventHandler(this.CanvasUnloaded);
                    return;
            }
        }
    }

    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public class P_BJB_2_Init : ResourceDictionary, IComponentConnector, IStyleConnector
    {
        private static FormModel model = default(FormModel);
        private static P_BJB_2 form = null;
        private bool _contentLoaded;

        public P_BJB_2_Init()
        {

        }
        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TabItem _root = WinSkattMain.Instance.GetRootTabItem();
            TabItem _sub = WinSkattMain.Instance.GetSubTabItem();
            if (_root != null && long.Parse(_sub.Tag.ToString()) == 530005)
            {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(_root.Name);
                long formId = worksheetNo * 1000 + 5;
                long instanceId = _root.Tag != null ? (long)_root.Tag : 0;
                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as P_BJB_2;
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(
                        formId,
                        instanceId,
                        lastFocusedElement,
                        form,
                        sender,
                        e) as P_BJB_2;
                }
            }
        }

        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as P_BJB_2;
        }

        public P_BJB_2 ActiveForm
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

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            Uri resourceLocator = new Uri("/GaltaTra;component/1.%20forms%20xaml/ber%c3%a4kningsbilagor/p_bjb_2.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            this._contentLoaded = true;
        }

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IStyleConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((System.Windows.Controls.Canvas)target).Loaded += new RoutedEventHandler(this.CanvasLoaded);
                    ((System.Windows.Controls.Canvas)target).Unloaded += new RoutedEventHandler(this.CanvasUnloaded);
                    return;
            }
        }
    }

    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public class P_BK10_1_Init : ResourceDictionary, IComponentConnector, IStyleConnector
    {
        private static FormModel model = default(FormModel);
        private static P_BK10_1 form = null;
        private bool _contentLoaded;

        public P_BK10_1_Init()
        {

        }
        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TabItem _root = WinSkattMain.Instance.GetRootTabItem();
            TabItem _sub = WinSkattMain.Instance.GetSubTabItem();
            if (_root != null && long.Parse(_sub.Tag.ToString()) == 620000)
            {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(_root.Name);
                long formId = worksheetNo * 1000;
                long instanceId = _root.Tag != null ? (long)_root.Tag : 0;
                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as P_BK10_1;
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(
                        formId,
                        instanceId,
                        lastFocusedElement,
                        form,
                        sender,
                        e) as P_BK10_1;
                }
            }
        }

        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as P_BK10_1;
        }

        public P_BK10_1 ActiveForm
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

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0"), DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            Uri resourceLocator = new Uri("/GaltaTra;component/1.%20forms%20xaml/ber%c3%a4kningsbilagor/p_bk10_1.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0"), DebuggerNonUserCode, EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            this._contentLoaded = true;
        }

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode]
        void IStyleConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((System.Windows.Controls.Canvas)target).Loaded += new RoutedEventHandler(this.CanvasLoaded);
                    ((System.Windows.Controls.Canvas)target).Unloaded += new RoutedEventHandler(this.CanvasUnloaded);
                    return;
            }
        }
    }

    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public class P_BK10_2_Init : ResourceDictionary, IComponentConnector, IStyleConnector
    {
        private static FormModel model = default(FormModel);
        private static P_BK10_2 form = null;
        private bool _contentLoaded;

        public P_BK10_2_Init()
        {

        }
        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TabItem _root = WinSkattMain.Instance.GetRootTabItem();
            TabItem _sub = WinSkattMain.Instance.GetSubTabItem();
            if (_root != null && long.Parse(_sub.Tag.ToString()) == 620005)
            {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(_root.Name);
                long formId = worksheetNo * 1000 + 5;
                long instanceId = _root.Tag != null ? (long)_root.Tag : 0;
                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as P_BK10_2;
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(
                        formId,
                        instanceId,
                        lastFocusedElement,
                        form,
                        sender,
                        e) as P_BK10_2;
                }
            }
        }

        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as P_BK10_2;
        }

        public P_BK10_2 ActiveForm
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

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0"), DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            Uri resourceLocator = new Uri("/GaltaTra;component/1.%20forms%20xaml/ber%c3%a4kningsbilagor/p_bk10_2.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            this._contentLoaded = true;
        }

        [GeneratedCode("PresentationBuildTasks", "4.0.0.0"), EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode]
        void IStyleConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((System.Windows.Controls.Canvas)target).Loaded += new RoutedEventHandler(this.CanvasLoaded);
                    ((System.Windows.Controls.Canvas)target).Unloaded += new RoutedEventHandler(this.CanvasUnloaded);
                    return;
            }
        }
    }
}
