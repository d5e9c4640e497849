/*
 * Ties a form canvas's Loaded and Unloaded events to one static P_4318_1 reference that the whole
 * class shares. On load it takes the worksheet, form number, instance and last-focused element
 * from the root tab and passes them to GeneralFunctions in two stages. On unload,
 * GeneralFunctions.OnUnloaded decides what the stored form becomes.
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
    public partial class P_4318_1_Init : ResourceDictionary
    {
        /// <summary>
        /// Does nothing when there is no root tab. The form number is the worksheet number times
        /// 1000, so worksheet 12 gives 12000.
        /// </summary>
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem tab = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();

            if (tab != null)
            {
                long wsnr = ApplicationInfo.FormInfo.GetWorksheetNo(tab.Name);
                long formNo = wsnr * 1000;
                // When Tag is set it must hold a boxed long, because unboxing any other type
                // throws. A missing Tag means instance 0.
                long instance = tab.Tag != null ? (long)tab.Tag : 0;
                long activElem = EventManager.Instance.GetLastFocusedElement(wsnr, instance, formNo);
                // The as-cast turns a result of any other type into null, and OnLoaded runs only
                // when the first stage returned a P_4318_1.
                if ((form = GeneralFunctions.OnLoadedCreateInstance(formNo, instance, form, sender) as P_4318_1) != null)
                    form = GeneralFunctions.OnLoaded(formNo, instance, activElem, form, sender, e) as P_4318_1;
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as P_4318_1;
        }

        /// <summary>
        /// These fields are static, so every instance of this dictionary reads and replaces the
        /// same form and model.
        /// </summary>
        private static P_4318_1 form = null;

        public P_4318_1 ActiveForm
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

        private static FormModel model;   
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
