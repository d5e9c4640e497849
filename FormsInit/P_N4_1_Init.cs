/*
 * Builds and wires the form when its canvas loads and releases it on unload. The form and model
 * are held in static fields that every instance shares. On load, ids come from the root tab alone
 * and the last focused element is looked up. The form then passes through OnLoadedCreateInstance
 * and OnLoaded, and each result replaces the stored one. On unload, the result of OnUnloaded
 * replaces it.
 */
using System.Windows;
using System.Windows.Controls;
using WinSkattMainClass;
using CoreInfo;
using WorksheetInit;
using CoreEventManager;
using EventManager = CoreEventManager.EventManager;
using CoreTableModel;

namespace FormsInit
{
    /// <summary>
    /// Instansierar vald/aktiv blankett och kopplar händelser (events).
    /// </summary>
    public partial class P_N4_1_Init
    {
        /// <summary>
        /// För tillfället aktiv blankett.
        /// </summary>
        private static Forms.P_N4_1 form = null;

        private static CoreFormModel.FormModel model;

        /// <summary>
        /// Kopplar händelser till blanketten.
        /// </summary>
        /// <param name="sender">Canvas.</param>
        /// <param name="e">Händelse.</param>
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem rootItem = WinSkattMain.Instance.GetRootTabItem();
            // Only a root tab is required here, and no sub tab is read or compared.
            if (rootItem != null)
            {
                long worksheetNumber = ApplicationInfo.FormInfo.GetWorksheetNo(rootItem.Name);
                // No offset is added, so worksheet 12 gives form id 12000.
                long formId = worksheetNumber * 1000;
                // A null Tag gives instance 0. Any other Tag must be a boxed long, or the unboxing
                // cast throws.
                long instanceId = (rootItem.Tag != null ? (long)rootItem.Tag : 0);
                long element_id = EventManager.Instance.GetLastFocusedElement(worksheetNumber, instanceId, formId);
                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(
                    formId, instanceId, form, sender) as Forms.P_N4_1;
                // The as-cast gives null when creation returns another type, and OnLoaded is then
                // skipped.
                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(formId, instanceId, element_id, form, sender, e) as Forms.P_N4_1;
                }
            }
        }

        /// <summary>
        /// Kopplar ifrån händelser från blanketten.
        /// </summary>
        /// <param name="sender">Canvas.</param>
        /// <param name="e">Händelse.</param>
        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_N4_1;
        }

        #region Properties
        public Forms.P_N4_1 ActiveForm
        {
            get { return form; }
            set { form = value; }
        }

        public CoreFormModel.FormModel Model
        {
            get { return model; }
            set { model = value; }
        }
        #endregion
    }
}
