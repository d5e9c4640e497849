/*
 * Creates and loads a P_2010_3 form when its canvas loads, provided the selected sub tab is tagged
 * 350010. When the canvas unloads, it passes the form to GeneralFunctions.OnUnloaded. CanvasLoaded
 * gets the tabs from WinSkattMain, derives a form number from the root tab's worksheet number, and
 * fetches the last focused element. It then creates the form and loads it, in that order. The form
 * and model are static, so all instances of this dictionary share them through ActiveForm and
 * Model.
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
    /// Interaction logic for P_2010_3_Init.xaml
    /// </summary>
    public partial class P_2010_3_Init : ResourceDictionary
    {
        /// <summary>
        /// The previous form is fed back into OnLoadedCreateInstance and OnUnloaded, so it outlives
        /// a single load.
        /// </summary>
        private static P_2010_3 form = null;
        private static FormModel model;

        public P_2010_3_Init()
        {
        }

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem rootTabItem = WinSkattMain.Instance.GetRootTabItem();
            TabItem subTabItem = WinSkattMain.Instance.GetSubTabItem();

            // The sub tab's Tag text must parse as a long, or long.Parse throws; only 350010 lets
            // loading proceed.
            if (rootTabItem != null && subTabItem != null && subTabItem.Tag != null && long.Parse(subTabItem.Tag.ToString()) == 350010)
            {
                //Get the worksheet number from the rootTab
                long worksheetNumber = ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                // 010 is decimal ten in C#, not octal: a worksheet number of 12 gives 12010.
                long formNumber = (worksheetNumber * 1000) + 010;

                // The cast needs the Tag to hold a boxed long; a null Tag gives 0.
                long rootTabItemNumber = (rootTabItem.Tag != null) ? (long)rootTabItem.Tag : 0;

                //Get the last edited textbox/combobox/datepicker/numerictextbox    
                long lastFocusedElementOnActivation = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNumber, rootTabItemNumber, formNumber);

                //Create the form
                form = GeneralFunctions.OnLoadedCreateInstance(formNumber, rootTabItemNumber, form, sender) as P_2010_3;

                //Load the form with last saved values
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(formNumber, rootTabItemNumber, lastFocusedElementOnActivation, form, sender, e) as P_2010_3;
                }
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // The shared form becomes null if OnUnloaded returns anything other than a P_2010_3.
            form = GeneralFunctions.OnUnloaded(form) as P_2010_3;
        }

        #region Forms data interfaces

        public P_2010_3 ActiveForm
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
