/*
 * Keeps the static Forms.P_UTD_1 form and model, plus handlers for two grids suffixed _1 and _2.
 * Only the canvas handlers act. CanvasLoaded finds the worksheet from the root tab, creates or
 * reattaches the form, and loads it with the last focused element. CanvasUnloaded stores what the
 * unload call returns. The focus and element handlers have empty bodies.
 */
using System.Windows.Threading;
using System.Windows;
using System.CodeDom.Compiler;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using System.Windows.Controls.Primitives;
using Forms;
using GeneralFormsInit;
using WinSkattMainClass;
using CoreInfo;
using CoreEventManager;
using CoreFormModel;

namespace FormsInit
{
    public partial class P_UTD_1_Init : System.Windows.ResourceDictionary
    {
        private static Forms.P_UTD_1 form = null;
        private static FormModel model;
        /// <summary>
        /// Never read here; CanvasLoaded clears it after each load.
        /// </summary>
        public static bool skipNextFocusInGridChangedEvent = false;
        
        public P_UTD_1_Init()
        {

        }

        public void FocusInGridChanged_1(object sender, RoutedEventArgs e)
        {
        }

        public void LostGridKeyboardFocus_1(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
        }

        public void FocusInGridChanged_2(object sender, RoutedEventArgs e)
        {
        }

        public void LostGridKeyboardFocus_2(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
        }

        public void LostGridFocus(object sender, RoutedEventArgs e)
        {
        }

        public void DataGridElement_Initialized(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        public void DataGridElement_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void DataGridTextBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
        }
        
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.TabItem rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();

            if (rootTabItem != null)
            {
                long worksheetNo =  ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                // For example, worksheetNo 3 yields UniqueID 3000, used for the focus lookup and
                // both load calls.
                long UniqueID = worksheetNo * 1000;
                // Tag is unboxed as a long, so it must be stored as one; a null Tag gives instance
                // 0.
                long InstanceId = rootTabItem.Tag != null ? (long)rootTabItem.Tag : 0;
                long elementWithFocus = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, InstanceId, UniqueID);

                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(UniqueID, InstanceId, form, sender) as Forms.P_UTD_1;
                // OnLoaded runs only when the create call returns a P_UTD_1; otherwise form stays
                // null.
                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(UniqueID, InstanceId, elementWithFocus, form, sender, e) as Forms.P_UTD_1;
                }

                skipNextFocusInGridChangedEvent = false;
            }
        }


        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // Whatever OnUnloaded returns, cast to P_UTD_1, becomes the form seen by every
            // instance.
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_UTD_1;
        }


        #region Properties

        /// <summary>
        /// These wrap static fields, so a value set through one instance is visible to all.
        /// </summary>
        public Forms.P_UTD_1 ActiveForm { get { return P_UTD_1_Init.form; } set { P_UTD_1_Init.form = value; } }
        public FormModel Model { get { return P_UTD_1_Init.model; } set { P_UTD_1_Init.model = value; } }

        #endregion Properties
    }
}
