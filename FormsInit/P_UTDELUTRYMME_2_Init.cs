/// Customization for form P_UTDELUTRYMME_2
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
    public partial class P_UTDELUTRYMME_2_Init : ResourceDictionary
    {
        /// <summary>
        /// Static, so all instances of this dictionary use one form reference, which persists
        /// between loads.
        /// </summary>
        private static P_UTDELUTRYMME_2 form = null;
        private static FormModel model;

        /// <summary>
        /// Initializes ordinary main datagrid code when form is loaded
        /// </summary>
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
         TabItem mainTab = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            TabItem subTab = WinSkattMainClass.WinSkattMain.Instance.GetSubTabItem();
            // The parse is reached only when mainTab is non-null; then subTab and its Tag must be
            // present and the Tag text must be an integer, or it throws. Loading continues only
            // for the value 780005.
            if (mainTab != null &&(Int64.Parse(subTab.Tag.ToString())==780005))
            {
                long worksheetNo = CoreInfo.FormInfo.GetWorksheetNo(mainTab.Name);
                // The +5 offset separates this key from the plain multiple of 1000 for the same
                // worksheet: worksheet 12 gives 12005.
                long key = worksheetNo * 1000 + 5;
                // Tag must be a boxed long for the cast; null means instance 0.
                long instanceNo = mainTab.Tag != null ? (long)mainTab.Tag : 0;
                long form_field = EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceNo, key);
                        // The stored form goes in and the result replaces it; a result of another
                        // type becomes null via as, so OnLoaded does not run.
                        form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(key, instanceNo, form, sender) as P_UTDELUTRYMME_2;
                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(key, instanceNo, form_field, form, sender, e) as P_UTDELUTRYMME_2;
                }
            }
        }

        /// <summary>
        /// Deletes ordinary main datagrid code when form is unloaded
        /// </summary>
        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // The return value of OnUnloaded becomes the shared form, so a null return clears it
            // for every instance.
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as P_UTDELUTRYMME_2;
        }

        public P_UTDELUTRYMME_2 ActiveForm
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
