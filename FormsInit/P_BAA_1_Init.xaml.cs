/*
 * Connects one form's canvas load and unload events to shared helpers. On load it checks the
 * current tabs, derives worksheet, form and instance numbers, then creates or reuses the form and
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
    /// Interaction logic for P_BAA_1.xaml
    /// </summary>
    public partial class P_BAA_1_Init : ResourceDictionary
    {
		private static FormModel model;
        private static P_BAA_1 form = null;
        
		public P_BAA_1_Init()
        {
            
        }
		
		public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TabItem selectedItem = WinSkattMain.Instance.GetRootTabItem();
            TabItem subTabItem = WinSkattMain.Instance.GetSubTabItem();

            // Loads only when the sub tab tag parses to 545000, the base form of this worksheet; a
            // missing sub tab or tag skips the load, and a non-numeric tag makes the parse throw.
            if (selectedItem != null && subTabItem != null && subTabItem.Tag != null && long.Parse(subTabItem.Tag.ToString()) == 545000L)
            {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(selectedItem.Name);
                // A worksheet number of 12 gives form number 12000.
                long formNo = worksheetNo * 1000L;
                // The tag must box a long, because unboxing any other type, even a boxed int,
                // throws; no tag means instance 0.
                long instanceNo = selectedItem.Tag != null ? (long) selectedItem.Tag : 0L;

                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceNo, formNo);
                
                // If this yields null or another type, OnLoaded is skipped and the form stays
                // null.
                form = GeneralFunctions.OnLoadedCreateInstance(formNo, instanceNo, form, sender) as P_BAA_1;
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(formNo, instanceNo, lastFocusedElement, form, sender, e) as P_BAA_1;
                }
            }
        }

        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // A null or mismatched result clears the form, so the next load passes null to
            // OnLoadedCreateInstance.
            form = GeneralFunctions.OnUnloaded(form) as P_BAA_1;
        }

        public P_BAA_1 ActiveForm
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
