/*
 * P_BSD_4_Init is a template for use of Worksheet
 * FileName, ClassName, xaml file name, namespaceName and worksheet name must be changed manually
 * There might be file specific code specific in variables, CanvasLoaded and somewhere else
 */

using System.Windows;
using System.Windows.Controls;
using WinSkattMainClass;
using CoreEventManager;
using Forms;
using CoreFormModel;
using CoreInfo;
using WorksheetInit;

namespace SkatteberakningsInit
{
    public partial class P_BSD_4_Init : ResourceDictionary
    {
        ///////////////////////////
        // Variables
        ///////////////////////////
        private static P_BSD_4 form = null;
        /// <summary>
        /// Static, so every P_BSD_4_Init instance shares this model, as it shares the form field
        /// above.
        /// </summary>
        private static FormModel model;

        ///////////////////////////
        // Constructor
        ///////////////////////////
        public P_BSD_4_Init()
        {
        }


        ///////////////////////////
        // Methods
        ///////////////////////////
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem rootTabItem = WinSkattMain.Instance.GetRootTabItem();

            // With no root tab there is no worksheet to identify, so nothing is loaded and the
            // previous form stays as it is.
            if (rootTabItem == null)
                return;

            // Fetch information regarding the Worksheet
            long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
            // Page 4 adds an offset of 15 to the worksheet number times 1000; worksheet 7 gives
            // 7015. The offset must differ from the other pages of this worksheet.
            long formId = worksheetNo * 1000 + 15;
            // The Tag must hold a boxed long. Any other boxed type throws InvalidCastException
            // when unboxed. No Tag means instance 0.
            long instanceId = rootTabItem.Tag != null ? (long)(rootTabItem.Tag) : 0;

            // Get last focus info
            long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

            // Call generic methods
            form = GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as P_BSD_4;
            // The "as" cast yields null if another type comes back, and OnLoaded is then skipped.
            if (form != null)
                form = GeneralFunctions.OnLoaded(formId, instanceId, lastFocusedElement, form, sender, e) as P_BSD_4;
        }


        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // The returned value replaces the static form, so all instances see the result.
            form = GeneralFunctions.OnUnloaded(form) as P_BSD_4;
        }



        /// <summary>
        /// Returns a reference to the ActiveForm
        /// </summary>
        public P_BSD_4 ActiveForm
        {
            get
            {
                return form;
            }
            // Writes the static field, so the change is seen through every instance.
            set
            {
                form = value;
            }
        }

        /// <summary>
        ///  Returns a reference to the form Model
        /// </summary>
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
