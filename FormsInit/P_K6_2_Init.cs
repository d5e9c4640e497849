/*
 * Connects the P_K6_2 form to its canvas events, and loads it only while the sub tab's Tag equals
 * this form's value. On load, numbers worked out from the root tab feed instance creation and then
 * load setup, and each result replaces a static form shared across instances. Unload sends the
 * form to teardown and keeps what is returned.
 */
using System.Windows;
using System.Windows.Controls;
using CoreFormModel;
using CoreInfo;
using WinSkattMainClass;
using WorksheetInit;
using EventManager = CoreEventManager.EventManager;

namespace FormsInit
{
    public partial class P_K6_2_Init : ResourceDictionary
    {
      
        private static Forms.P_K6_2 form = null;
        private static FormModel model = null;

        /// <summary>
        /// Uses the same static field the handlers reassign, so a value set here is replaced on the
        /// next load or unload.
        /// </summary>
        public Forms.P_K6_2 ActiveForm { get { return form; } set { form = value; } }
        public FormModel Model { get { return model; } set { model = value; } }

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem tabItemRoot = WinSkattMain.Instance.GetRootTabItem();
            TabItem tabItemSub = WinSkattMain.Instance.GetSubTabItem();

            // The root tab is checked before the sub tab's Tag is parsed. The Tag text must parse
            // as a long equal to 195005.
            if (tabItemRoot != null && long.Parse(tabItemSub.Tag.ToString()) == 195005)
            {
                long worksheetNumber = ApplicationInfo.FormInfo.GetWorksheetNo(tabItemRoot.Name);
                // Adds 5 to the worksheet base; for example, worksheet 7 gives 7005.
                long formNumber = worksheetNumber * 1000 + 5;
                // A non-null Tag must hold a boxed long. A null Tag gives instance 0.
                long instanceNumber = (tabItemRoot.Tag != null) ? (long)tabItemRoot.Tag : 0;
                long elementNumber = EventManager.Instance.GetLastFocusedElement(worksheetNumber, instanceNumber, formNumber);
                form = GeneralFunctions.OnLoadedCreateInstance(formNumber, instanceNumber, form, sender) as Forms.P_K6_2;

                // Load setup is skipped unless creation returned a P_K6_2.
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(formNumber, instanceNumber, elementNumber, form, sender, e) as Forms.P_K6_2;
                }
            }
        }


        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // The returned form replaces the stored one, and becomes null if OnUnloaded yields
            // null or another type.
            form = GeneralFunctions.OnUnloaded(form) as Forms.P_K6_2;
        }
    }
}
