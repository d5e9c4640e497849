namespace VardepapperInit
{
    using CommonWinSkattFunctions;
    using CoreConversionManager;
    using CoreEventManager;
    using CoreFormModel;
    using CoreInfo;
    using CoreUtilities;
    using System;
    using System.Windows;
    using System.Windows.Controls;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class P_K4VARDEPAPPER_2_Init : System.Windows.ResourceDictionary, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
    
    
        private static Forms.P_K4VARDEPAPPER_2 form = null;

        private static FormModel model;
        
        private bool _contentLoaded;

        public P_K4VARDEPAPPER_2_Init() {}

        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e) {
            // Retrieve the last focused formElement to be able to set the focus to that element in WorksheetInit-module.
            TabItem rootTabPage = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
                
            if( (rootTabPage != null)) {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(rootTabPage.Name);

                long formNo = (worksheetNo * 1000);
                long instance = (rootTabPage.Tag == null) ? 0 : (long)rootTabPage.Tag;

                long lastFocusElementIndex = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instance, formNo);
                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formNo, instance, form, sender) as Forms.P_K4VARDEPAPPER_2;
                if (form != null) {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(formNo, instance, lastFocusElementIndex, form, sender, e) as Forms.P_K4VARDEPAPPER_2;
                }
            }
        }
        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e) {
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_K4VARDEPAPPER_2;
        }

        public Forms.P_K4VARDEPAPPER_2 ActiveForm{
            get {return form;}
            set{form = value;}
        }

        public FormModel Model 
        {    
            get {return model;}
            set {model = value;}
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/GaltaTra;component/4.%20v%c3%a4rdepapper%20xaml/p_k4vardepapper_2.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\4. värdepapper xaml\p_k4vardepapper_2.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
                
                #line 28 "..\..\..\4. värdepapper xaml\p_k4vardepapper_2.xaml"
                ((System.Windows.Controls.Canvas)(target)).Loaded += new System.Windows.RoutedEventHandler(this.CanvasLoaded);
                
                #line default
                #line hidden
                
                #line 28 "..\..\..\4. värdepapper xaml\p_k4vardepapper_2.xaml"
                ((System.Windows.Controls.Canvas)(target)).Unloaded += new System.Windows.RoutedEventHandler(this.CanvasUnloaded);
                
                #line default
                #line hidden
                break;
            }
        }
    }
}
