/*
 * Connects the P_K8_1 form to its canvas events whenever a root tab exists, without checking the
 * sub tab. Numbers from the root tab drive instance creation and then load setup. The result is
 * kept in a static field shared by every instance, and unload passes that form to teardown and
 * keeps what comes back.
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
    public partial class P_K8_1_Init : ResourceDictionary
    {

        private static Forms.P_K8_1 form = null;
        private static FormModel model = null;

        /// <summary>
        /// Uses the same static field the handlers reassign, so a value set here is replaced on the
        /// next load or unload.
        /// </summary>
        public Forms.P_K8_1 ActiveForm { get { return form; } set { form = value; } }
        public FormModel Model { get { return model; } set { model = value; } }

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem tabItemRoot = WinSkattMain.Instance.GetRootTabItem();
            // Nothing happens when there is no root tab.
            if (tabItemRoot != null)
            {
                long worksheetNumber = ApplicationInfo.FormInfo.GetWorksheetNo(tabItemRoot.Name);
                // For example, worksheet 7 gives form number 7000.
                long formNumber = worksheetNumber * 1000;
                // A non-null Tag must hold a boxed long. A null Tag gives instance 0.
                long instanceNumber = (tabItemRoot.Tag != null) ? (long)tabItemRoot.Tag : 0;

                long elementNumber = EventManager.Instance.GetLastFocusedElement(worksheetNumber, instanceNumber, formNumber);

                form = GeneralFunctions.OnLoadedCreateInstance(formNumber, instanceNumber, form, sender) as Forms.P_K8_1;

                // Load setup needs a P_K8_1 returned from creation.
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(formNumber, instanceNumber, elementNumber, form, sender, e) as Forms.P_K8_1;
                }
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // A null or differently typed result from OnUnloaded clears the stored form.
            form = GeneralFunctions.OnUnloaded(form) as Forms.P_K8_1;
        }
    }
}
