/*
 * Creates and loads a P_4305_1 form whenever its canvas loads with a root tab selected, and hands
 * the form to GeneralFunctions.OnUnloaded when the canvas unloads. The last focused element is
 * looked up before the form is created, and the form is loaded only when creation yields a
 * P_4305_1. The form and model are static fields that all instances share through ActiveForm and
 * Model.
 */
using Forms;
using CoreEventManager;
using CoreFormModel;
using CoreInfo;
using System.Windows;
using System.Windows.Controls;
using WinSkattMainClass;
using WorksheetInit;
#pragma warning disable 1591

namespace FormsInit
{
    /// <summary>
    /// Interaction logic for P_4305_1_Init.xaml
    /// </summary>
    public partial class P_4305_1_Init : ResourceDictionary
    {
        private static P_4305_1 form = null;
        private static FormModel model;

        public P_4305_1_Init()
        {
        }

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            //Root
            TabItem rootTabItem = WinSkattMain.Instance.GetRootTabItem();

            // Loading depends on the root tab alone; no sub tab is read or compared.
            if (rootTabItem != null)
            {
                //Get the worksheet number from the rootTab
                long worksheetNumber = ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                // With no offset, a worksheet number of 12 gives form number 12000.
                long formNumber = (worksheetNumber * 1000);

                // Unboxing needs a boxed long in the Tag; a null Tag falls back to 0.
                long rootTabItemNumber = (rootTabItem.Tag != null) ? (long)rootTabItem.Tag : 0;

                //Get the last edited textbox/combobox/datepicker/numerictextbox    
                long lastFocusedElementOnActivation = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNumber, rootTabItemNumber, formNumber);

                //Create the form
                form = GeneralFunctions.OnLoadedCreateInstance(formNumber, rootTabItemNumber, form, sender) as P_4305_1;

                //Load the form with last saved values
                if (form != null)
                {
                    // This step is skipped when the as cast after creation gives null.
                    form = GeneralFunctions.OnLoaded(formNumber, rootTabItemNumber, lastFocusedElementOnActivation, form, sender, e) as P_4305_1;
                }
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // A non-P_4305_1 result from OnUnloaded leaves the shared form null.
            form = GeneralFunctions.OnUnloaded(form) as P_4305_1;
        }

        #region Forms data interfaces

        public P_4305_1 ActiveForm
        {
            get { return form; }
            set { form = value; }
        }

        public FormModel Model
        {
            get { return model; }
            set { model = value; }
        }
        #endregion
    }
}
