/// Customization for form P_UTDELUTRYMME_1
namespace FormsInit
{
    using System;
    using System.Xaml;
    using System.Windows;
    using System.Windows.Controls;
    using Forms;
    using CoreInfo = CoreInfo.ApplicationInfo;
    using CoreFormModel;
    using EventManager = CoreEventManager.EventManager;
    public partial class P_UTDELUTRYMME_1_Init : ResourceDictionary
    {
        /// <summary>
        /// Static, so one form reference is shared by every instance of this dictionary and kept
        /// between loads.
        /// </summary>
        private static P_UTDELUTRYMME_1 form = null;
        private static FormModel model;

        /// <summary>
        /// Initializes ordinary main datagrid code when form is loaded
        /// </summary>
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem mainTab = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            TabItem subTab = WinSkattMainClass.WinSkattMain.Instance.GetSubTabItem();
            // A null mainTab stops evaluation before the parse. Otherwise subTab and its Tag must
            // be non-null and the Tag text must parse as an integer, or Parse throws. Loading
            // proceeds only when that value is 780000.
            if (mainTab != null && Int64.Parse(subTab.Tag.ToString())==780000)
            {
                long worksheetNo = CoreInfo.FormInfo.GetWorksheetNo(mainTab.Name);
                // No offset is added to the key, so worksheet 12 gives 12000.
                long key = worksheetNo * 1000;
                // Unboxing requires Tag to be a long; a null Tag gives instance 0.
                long instanceNo = mainTab.Tag != null ? (long)mainTab.Tag : 0;
                long form_field = EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceNo, key);
                        // The previous form is passed in and the result replaces it; the as cast
                        // yields null for any other type, and OnLoaded is then skipped.
                        form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(key, instanceNo, form, sender) as P_UTDELUTRYMME_1;
                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(key, instanceNo, form_field, form, sender, e) as P_UTDELUTRYMME_1;
                }
            }
        }

        /// <summary>
        /// Deletes ordinary main datagrid code when form is unloaded
        /// </summary>
        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // Whatever OnUnloaded returns, cast to this form type, is stored, so a null result
            // clears the shared form.
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as P_UTDELUTRYMME_1;
        }

        public P_UTDELUTRYMME_1 ActiveForm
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
