/// Customization for form P_UTD2_1
namespace FormsInit
{
    using System.Xaml;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;
    using Forms;
    using CoreInfo = CoreInfo.ApplicationInfo;
    using CoreFormModel;
    using EventManager = CoreEventManager.EventManager;
    public partial class P_UTD2_1_Init : ResourceDictionary
    {
        /// <summary>
        /// Static, so all instances of this dictionary read and write the same form.
        /// </summary>
        private static P_UTD2_1 form = null;
        private static FormModel model;

        /// <summary>
        /// Public and static, so code outside this class can set it; CanvasLoaded clears it each
        /// time a root tab is found.
        /// </summary>
        public static bool skipNextFocusInGridChangedEvent = false;

        /// <summary>
        /// Empty body, so any focus event wired to this handler does nothing here; the same holds
        /// for the handlers below that have no body.
        /// </summary>
        public void FocusInGridChanged_1(object sender, RoutedEventArgs e)
        {
        }

        public void LostGridKeyboardFocus_1(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        public void FocusInGridChanged_2(object sender, RoutedEventArgs e)
        {
        }

        public void LostGridKeyboardFocus_2(object sender, KeyboardFocusChangedEventArgs e)
        {
        }

        public void LostGridFocus(object sender, RoutedEventArgs e)
        {
        }

        public void DataGridElement_Initialized(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        public void DataGridElement_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void DataGridTextBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Initializes ordinary main datagrid code when form is loaded
        /// </summary>
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem root = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();

            // Without a root tab the method does nothing else, and the skip flag keeps whatever
            // value it had.
            if (root != null)
            {
                long worksheetNo = CoreInfo.FormInfo.GetWorksheetNo(root.Name);
                // The key is the worksheet number times 1000: worksheet 12 gives 12000.
                long key = worksheetNo * 1000;
                // Tag must be a boxed long for the unboxing cast; null means instance 0.
                long instanceNo = root.Tag != null ? (long)root.Tag : 0;
                long form_field = EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceNo, key);
                // The stored form goes in and the result replaces it; a result of any other type
                // becomes null through as, which skips OnLoaded.
                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(key, instanceNo, form, sender) as P_UTD2_1;
                if (form != null)
                {
                                form = WorksheetInit.GeneralFunctions.OnLoaded(key, instanceNo,form_field, form, sender, e) as P_UTD2_1;
                }
                // This runs whether or not a form was created, so any skip requested before this
                // load is dropped.
                skipNextFocusInGridChangedEvent = false;
            }
        }

        /// <summary>
        /// Deletes ordinary main datagrid code when form is unloaded
        /// </summary>
        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // The return value, cast to P_UTD2_1, is stored, so a null result clears the shared
            // form.
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as P_UTD2_1;
        }

        public P_UTD2_1 ActiveForm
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
