using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using FormsInit;
using WorksheetInit;

namespace FormsInit
{
    public partial class P_FR_1_Init : ResourceDictionary
    {
        /// <summary>
        /// Static, so one form is shared by every page built from this template; the latest load or
        /// unload decides which one it holds.
        /// </summary>
        static Forms.P_FR_1 form = null;
        private static CoreFormModel.FormModel model;
        
        public P_FR_1_Init()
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
            
            // Loads only under the sub-tab tagged 265000; on any other sub-tab the form field
            // keeps its previous value.
            if (rootTabItem != null && subTabItem != null && subTabItem.Tag != null && long.Parse(subTabItem.Tag.ToString()) == 265000)
            {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                // Worksheet 12, for example, gives template 12000.
                long templateNo = worksheetNo * 1000;
                // A root tab with no tag counts as instance 0.
                long instanceNo = (rootTabItem.Tag != null) ? (long)rootTabItem.Tag : 0;
                long lastFocusedElementNo = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceNo, templateNo);
                form = GeneralFunctions.OnLoadedCreateInstance(templateNo, instanceNo, form, sender) as Forms.P_FR_1;

                // The as cast yields null for a form of another type, and then focus is not
                // restored.
                if (form != null)
                {
                    form = GeneralFunctions.OnLoaded(templateNo, instanceNo, lastFocusedElementNo, form, sender, e) as Forms.P_FR_1;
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
            form = GeneralFunctions.OnUnloaded(form) as Forms.P_FR_1;
        }

        /// <summary>
        /// Gets or sets the active form.
        /// </summary>
        /// <value>The active form.</value>
        public Forms.P_FR_1 ActiveForm { get { return form; } set { form = value; } }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        public CoreFormModel.FormModel Model { get { return model; } set { model = value; } }
    }
}
