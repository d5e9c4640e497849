using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using FormsInit;
using WorksheetInit;

namespace FormsInit
{
    public partial class P_FR_3_Init : ResourceDictionary
    {
        /// <summary>
        /// Static, so one form is shared by every page of this template; the latest load or unload
        /// decides it.
        /// </summary>
        static Forms.P_FR_3 form = null;
        private static CoreFormModel.FormModel model;
        
        public P_FR_3_Init()
        {
        }

        /// <summary>
        /// Canvases the loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            var rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            var subTabItem = WinSkattMainClass.WinSkattMain.Instance.GetSubTabItem();
            
            // Loads only under the sub-tab tagged 265010; elsewhere the form field keeps its
            // previous value.
            if (rootTabItem != null && subTabItem != null && subTabItem.Tag != null && long.Parse(subTabItem.Tag.ToString()) == 265010)
            {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                // The +10 offset sets this template apart from the worksheet's base one: worksheet
                // 12 gives 12010, not 12000.
                long templateNo = worksheetNo * 1000 + 10;
                // A root tab with no tag counts as instance 0.
                long instanceNo = (rootTabItem.Tag != null) ? (long)rootTabItem.Tag : 0;
                long lastFocusedElementNo = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceNo, templateNo);
                form = GeneralFunctions.OnLoadedCreateInstance(templateNo, instanceNo, form, sender) as Forms.P_FR_3;

                // The as cast yields null for a form of another type, and then focus is not
                // restored.
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(templateNo, instanceNo, lastFocusedElementNo, form, sender, e) as Forms.P_FR_3;
                }
            }
        }

        /// <summary>
        /// Canvases the unloaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            form = GeneralFunctions.OnUnloaded(form) as Forms.P_FR_3;
        }

        /// <summary>
        /// Gets or sets the active form.
        /// </summary>
        /// <value>The active form.</value>
        public Forms.P_FR_3 ActiveForm { get { return form; } set { form = value; } }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        public CoreFormModel.FormModel Model { get { return model; } set { model = value; } }
    }
}
