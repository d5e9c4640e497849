/*
 * Creates and loads a P_2010_1 form when its canvas loads, but only while the selected sub tab is
 * tagged 350000. When the canvas unloads, it passes the form to GeneralFunctions.OnUnloaded.
 * Loading runs in a fixed order: read the tabs, derive the form number, fetch the last focused
 * element, create the instance, then load it. The form and model live in static fields, so every
 * instance of this dictionary shares them through ActiveForm and Model.
 */
using CoreEventManager;
using CoreFormModel;
using CoreInfo;
using System.Windows;
using System.Windows.Controls;
using Forms;
using WinSkattMainClass;
using WorksheetInit;
#pragma warning disable 1591

namespace FormsInit
{
    /// <summary>
    /// Interaction logic for P_2010_1_Init.xaml
    /// </summary>
    public partial class P_2010_1_Init : ResourceDictionary
    {
        private static P_2010_1 form = null;
        private static FormModel model;

        public P_2010_1_Init()
        {
        }

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem rootTabItem = WinSkattMain.Instance.GetRootTabItem();
            TabItem subTabItem = WinSkattMain.Instance.GetSubTabItem();

            // The sub tab's Tag text must parse as a long, or long.Parse throws; any value other
            // than 350000 makes the handler do nothing.
            if (rootTabItem != null && subTabItem != null && subTabItem.Tag != null && long.Parse(subTabItem.Tag.ToString()) == 350000)
            {
                //Get the worksheet number from the rootTab
                long worksheetNumber = ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                // No offset is added here, so a worksheet number of 12 gives form number 12000.
                long formNumber = (worksheetNumber * 1000);

                // The Tag must hold a boxed long for this unboxing cast to succeed; a null Tag
                // gives 0.
                long rootTabItemNumber = (rootTabItem.Tag != null) ? (long)rootTabItem.Tag : 0;

                //Get the last edited textbox/combobox/datepicker/numerictextbox    
                long lastFocusedElementOnActivation = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNumber, rootTabItemNumber, formNumber);

                //Create the form
                form = GeneralFunctions.OnLoadedCreateInstance(formNumber, rootTabItemNumber, form, sender) as P_2010_1;

                //Load the form with last saved values
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(formNumber, rootTabItemNumber, lastFocusedElementOnActivation, form, sender, e) as P_2010_1;
                }
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // The as cast leaves the shared form null if OnUnloaded returns anything but a
            // P_2010_1.
            form = GeneralFunctions.OnUnloaded(form) as P_2010_1;
        }

        #region Forms data interfaces

        public P_2010_1 ActiveForm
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
