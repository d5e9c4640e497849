/*
 * Ties a form canvas's Loaded and Unloaded events to one static P_EGEN2_1 reference shared by the
 * class. When a root tab exists, loading builds the worksheet, form number, instance and
 * last-focused element and passes them to GeneralFunctions' create stage and then its load stage.
 * Unloading stores whatever OnUnloaded returns.
 */
using System.Windows;
using System.Windows.Controls;
using CoreFormModel;
using CoreFileSerializer;
using Forms;
using WorksheetInit;
using CoreInfo;
using CoreEventManager;
using EventManager = CoreEventManager.EventManager;

namespace FormsInit
{
    public partial class P_EGEN2_1_Init : ResourceDictionary
    {

        /// <summary>
        /// Nothing happens without a root tab. The form number is the worksheet number times 1000,
        /// so 9 gives 9000.
        /// </summary>
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem tab = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();

            if (tab != null)
            {
                long wsnr = ApplicationInfo.FormInfo.GetWorksheetNo(tab.Name);
                long formNo = wsnr * 1000;
                // Tag must be absent, giving instance 0, or a boxed long. Any other boxed type
                // makes the unboxing cast throw.
                long instance = tab.Tag != null ? (long)tab.Tag : 0;
                long activElem = EventManager.Instance.GetLastFocusedElement(wsnr, instance, formNo);
                // The created form is stored, or null if the as-cast fails, and OnLoaded runs only
                // for a non-null form.
                if ((form = GeneralFunctions.OnLoadedCreateInstance(formNo, instance, form, sender) as P_EGEN2_1) != null)
                    form = GeneralFunctions.OnLoaded(formNo, instance, activElem, form, sender, e) as P_EGEN2_1;
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as P_EGEN2_1;
        }

        /// <summary>
        /// Static storage, so the same form and model are seen through every instance.
        /// </summary>
        private static P_EGEN2_1 form = null;
        private static FormModel model;

        public P_EGEN2_1 ActiveForm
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
        
    }
}
