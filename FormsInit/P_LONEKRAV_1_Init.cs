/// Customization for form P_LONEKRAV_1
namespace FormsInit
{
    using System.Xaml;
    using System.Windows;
    using System.Windows.Controls;
    using Forms;
    using CoreInfo = CoreInfo.ApplicationInfo;
    using CoreFormModel;
    using EventManager = CoreEventManager.EventManager;
    public partial class P_LONEKRAV_1_Init : ResourceDictionary
    {
        /// <summary>
        /// Static, so every instance of this dictionary shares one form reference; CanvasLoaded
        /// replaces it and CanvasUnloaded overwrites it.
        /// </summary>
        private static P_LONEKRAV_1 form = null;
        /// <summary>
        /// Static backing field for Model, shared across instances like form; the load and unload
        /// handlers never touch it.
        /// </summary>
        private static FormModel model;

        /// <summary>
        /// Initializes ordinary main datagrid code when form is loaded
        /// </summary>
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            // If there is no root tab, nothing runs and the stored form keeps its previous value.
            TabItem root = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();

            if (root != null)
            {
                long worksheetNo = CoreInfo.FormInfo.GetWorksheetNo(root.Name);
                // The key scales the worksheet number by 1000, for example worksheet 12 gives key
                // 12000.
                long key = worksheetNo * 1000;
                // Tag must hold a boxed long, because the unboxing cast throws for any other type;
                // a null Tag gives instance 0.
                long instanceNo = root.Tag != null ? (long)root.Tag : 0;
                long form_field = EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceNo, key);
                // The stored form is passed in and the result replaces it; the as cast yields null
                // for any other type, which skips OnLoaded.
                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(key, instanceNo, form, sender) as P_LONEKRAV_1;
                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(key, instanceNo, form_field, form, sender, e) as P_LONEKRAV_1;
                }
            }
        }

        /// <summary>
        /// Deletes ordinary main datagrid code when form is unloaded
        /// </summary>
        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as P_LONEKRAV_1;
        }

        public P_LONEKRAV_1 ActiveForm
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
            get { return model; }
            set { model = value; }
        }
    }
}
