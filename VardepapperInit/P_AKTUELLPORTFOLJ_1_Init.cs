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
    using System.ComponentModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class P_AKTUELLPORTFOLJ_1_Init : System.Windows.ResourceDictionary, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
    
    
        private static Forms.P_AKTUELLPORTFOLJ_1 form = null;

        private static FormModel model;
        
        private bool _contentLoaded;

        public P_AKTUELLPORTFOLJ_1_Init() {}

        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e) {
            // Retrieve the last focused formElement to be able to set the focus to that element in WorksheetInit-module.

         TabItem rootTabPage = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();

         if( (rootTabPage != null)) {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(rootTabPage.Name);

                long formNo = (worksheetNo * 1000);
                long instance = (rootTabPage.Tag == null) ? 0 : (long)rootTabPage.Tag;

                long lastFocusElementIndex = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instance, formNo);
                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formNo, instance, form, sender) as Forms.P_AKTUELLPORTFOLJ_1;
                if (form != null) {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(formNo, instance, lastFocusElementIndex, form, sender, e) as Forms.P_AKTUELLPORTFOLJ_1;
                }
            }
        }
        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e) {
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_AKTUELLPORTFOLJ_1;
        }

        private void SizeChanged(object sender, System.Windows.RoutedEventArgs e) {
        }

        private void SortByColumn(object sender, RoutedEventArgs e) {
                
            if (e.OriginalSource is GridViewColumnHeader) {
                GridViewColumn clickedColumn = (e.OriginalSource as GridViewColumnHeader).Column;

                // Remove indicator from previously sorted column
                if (WinSkattForm.column_LastClicked != null) {
                    WinSkattForm.column_LastClicked.HeaderTemplate = null;
                }
            
                // adjust sort directions
                if (clickedColumn != WinSkattForm.column_LastClicked) {
                    WinSkattForm.column_LastSortDirection = ListSortDirection.Descending;
                        }
                else {
                    if (WinSkattForm.column_LastSortDirection == ListSortDirection.Ascending) {
                        WinSkattForm.column_LastSortDirection = ListSortDirection.Descending;
                    }
                    else {
                        WinSkattForm.column_LastSortDirection = ListSortDirection.Ascending;
                    }
                }

                // perform sort
                ActiveForm.Sort(clickedColumn, WinSkattForm.column_LastSortDirection);

                // remember the sorted column
                WinSkattForm.column_LastClicked = clickedColumn;
            }
        }
        
        public Forms.P_AKTUELLPORTFOLJ_1 ActiveForm{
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
            System.Uri resourceLocater = new System.Uri("/GaltaTra;component/4.%20v%c3%a4rdepapper%20xaml/p_aktuellportfolj_1.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\4. värdepapper xaml\p_aktuellportfolj_1.xaml"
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
                System.Windows.EventSetter eventSetter1 = new System.Windows.EventSetter();
                eventSetter1.Event = System.Windows.FrameworkElement.SizeChangedEvent;
                eventSetter1.Handler = new System.Windows.SizeChangedEventHandler(this.SizeChanged);
                ((System.Windows.Style)(target)).Setters.Add(eventSetter1);
                break;
            case 2:
                System.Windows.EventSetter eventSetter2 = new System.Windows.EventSetter();
                eventSetter2.Event = System.Windows.FrameworkElement.SizeChangedEvent;
                eventSetter2.Handler = new System.Windows.SizeChangedEventHandler(this.SizeChanged);
                ((System.Windows.Style)(target)).Setters.Add(eventSetter2);
                break;
            case 3:
                
                #line 135 "..\..\..\4. värdepapper xaml\p_aktuellportfolj_1.xaml"
                ((System.Windows.Controls.Canvas)(target)).Loaded += new System.Windows.RoutedEventHandler(this.CanvasLoaded);
                
                #line default
                #line hidden
                
                #line 135 "..\..\..\4. värdepapper xaml\p_aktuellportfolj_1.xaml"
                ((System.Windows.Controls.Canvas)(target)).Unloaded += new System.Windows.RoutedEventHandler(this.CanvasUnloaded);
                
                #line default
                #line hidden
                break;
            case 4:
                
                #line 171 "..\..\..\4. värdepapper xaml\p_aktuellportfolj_1.xaml"
                ((System.Windows.Controls.ListView)(target)).AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, new System.Windows.RoutedEventHandler(this.SortByColumn));
                
                #line default
                #line hidden
                break;
            }
        }
        
    }
}
