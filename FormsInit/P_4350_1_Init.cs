/*
 * Ties a form canvas's Loaded and Unloaded events to one static P_4350_1 reference that all
 * instances share. Loading goes ahead only when a root tab exists and the sub tab's Tag reads as
 * 337000. It then builds the form number, instance and last-focused element and hands them to
 * GeneralFunctions in two stages. OnUnloaded sets what is kept afterwards.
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
    public partial class P_4350_1_Init : ResourceDictionary
    {
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem tab = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            TabItem subTab = WinSkattMainClass.WinSkattMain.Instance.GetSubTabItem();

            if (tab != null)
            {
                // subTab is read without a null check, so it and its Tag must be present whenever
                // the root tab is. The Tag's text must also parse as a long, or long.Parse throws.
                if (long.Parse(subTab.Tag.ToString()) == 337000)
                {
                    long wsnr = ApplicationInfo.FormInfo.GetWorksheetNo(tab.Name);
                    // The form number is the worksheet number times 1000, so worksheet 12 becomes
                    // 12000.
                    long formNo = wsnr * 1000;
                    // Tag must be a boxed long or absent. An absent Tag gives instance 0, and any
                    // other boxed type fails to unbox.
                    long instance = tab.Tag != null ? (long)tab.Tag : 0;
                    long activElem = EventManager.Instance.GetLastFocusedElement(wsnr, instance, formNo);
                    // OnLoaded runs only when the as-cast yields a P_4350_1. Any other result
                    // leaves form null.
                    if ((form = GeneralFunctions.OnLoadedCreateInstance(formNo, instance, form, sender) as P_4350_1) != null)
                        form = GeneralFunctions.OnLoaded(formNo, instance, activElem, form, sender, e) as P_4350_1;
                }
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as P_4350_1;
        }

        /// <summary>
        /// Both fields are static, so the form and model are shared by every instance of this
        /// class.
        /// </summary>
        private static P_4350_1 form = null;
        private static FormModel model;

        public P_4350_1 ActiveForm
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
