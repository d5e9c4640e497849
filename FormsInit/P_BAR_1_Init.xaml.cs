/*
 * Connects one form's canvas load and unload events to shared helpers. On load it derives
 * worksheet, form and instance numbers from the root tab, then creates or reuses the form and
 * finishes loading it; on unload it hands the form back. Form and model are static, so every
 * instance of this dictionary shares them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using CoreInfo;
using Forms;
using WinSkattMainClass;
using CoreEventManager;
using WorksheetInit;
using CoreFormModel;

namespace FormsInit
{
    /// <summary>
    /// Interaction logic for P_BAR_1.xaml
    /// </summary>
    public partial class P_BAR_1_Init : ResourceDictionary
    {
		private static FormModel model;
        private static P_BAR_1 form = null;
        
		public P_BAR_1_Init()
        {
            
        }
		
		public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TabItem selectedItem = WinSkattMain.Instance.GetRootTabItem();

            // Only a missing root tab skips the load; no sub tab is checked here.
            if (selectedItem != null)
            {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(selectedItem.Name);
                long formNo = worksheetNo * 1000L;
                // The tag must box a long, because unboxing any other type, even a boxed int,
                // throws; no tag means instance 0.
                long instanceNo = selectedItem.Tag != null ? (long) selectedItem.Tag : 0L;

                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceNo, formNo);
                
                // A null or mismatched result skips OnLoaded and leaves the form null.
                form = GeneralFunctions.OnLoadedCreateInstance(formNo, instanceNo, form, sender) as P_BAR_1;
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(formNo, instanceNo, lastFocusedElement, form, sender, e) as P_BAR_1;
                }
            }
        }

        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as P_BAR_1;
        }

        public P_BAR_1 ActiveForm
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
}
