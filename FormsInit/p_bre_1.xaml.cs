using System.Windows;
using System.Windows.Controls;

using System.Printing;
using WinSkattMainClass;
using CoreInfo;
using WorksheetInit;
using Forms;
using CoreUtilities;
using CoreTableModel;
using CoreCommonTypes;
using CoreEventManager;      //EventManager
using CorePrintEngine;
using CoreConversionManager;
using CoreSharedResources;
using CoreBotManager;
using CoreWarningManager;
using CoreFormModel;

namespace FormsInit
{
    /// <summary>
    /// Interaction logic for P_BRE_1.xaml
    /// </summary>
    public partial class P_BRE_1_Init : ResourceDictionary
    {
        #region Worksheet

        /// <summary>
        /// Händelsehantering när bladet laddas
        /// </summary>
        /// <param name="sender">Anropsobjektet</param>
        /// <param name="e">Parametrarna i eventet</param>
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem currentTabItem = WinSkattMain.Instance.GetRootTabItem();
            TabItem currentSubTabItem = WinSkattMain.Instance.GetSubTabItem();

            // Runs only when the sub tab's tag parses to 185000, so this sheet is set up only
            // under its own tab. If the root tab is null, nothing happens.
            if (currentTabItem != null && long.Parse(currentSubTabItem.Tag.ToString()) == 185000)
            {
                long currentWS = ApplicationInfo.FormInfo.GetWorksheetNo(currentTabItem.Name);
                // The form number is the worksheet number times 1000 with no offset. Worksheet 185
                // gives 185000, matching the sub tab check above.
                long currentBlankettNo = currentWS * 1000;
                // The tag is unboxed as long, so it must hold a boxed long. A null tag gives
                // instance 0.
                long instanceId = currentTabItem.Tag != null ? (long)currentTabItem.Tag : 0;

                // Looked up before the form is created so the stored focus for this worksheet,
                // instance and form number can be restored afterwards.
                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(currentWS, instanceId, currentBlankettNo);
                // The stored static form is passed in so it can be reused. The result is kept even
                // when the cast yields null.
                form = GeneralFunctions.OnLoadedCreateInstance(currentBlankettNo, instanceId, form, sender) as P_BRE_1;
                // Restoring focus needs a form instance, so this step is skipped
                // when none came back.
                if (form != null)
                    form = GeneralFunctions.OnLoaded(currentBlankettNo, instanceId, lastFocusedElement, form, sender, e) as P_BRE_1;
            }
        }

        /// <summary>
        /// Unload event händelsehantering för bladet
        /// </summary>
        /// <param name="sender">Anropsobjektet</param>
        /// <param name="e">Parametrarna i eventet</param>
        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // The returned value replaces the static form, so the next load starts from whatever
            // this step leaves.
            form = GeneralFunctions.OnUnloaded(form) as P_BRE_1;
        }

        #endregion
        /// <summary>
        /// Hämta och sätt formuläret
        /// </summary>
        public P_BRE_1 ActiveForm
        {
            get { return form; }
            set { form = value; }
        }
        /// <summary>
        /// Hämta och sätt modellen för formuläret
        /// </summary>
        public CoreFormModel.FormModel Model
        {
            get { return model; }
            set { model = value; }
        }

        /// <summary>
        /// Static, so every instance of this dictionary shares one form that outlives the canvas
        /// between loads.
        /// </summary>
        private static Forms.P_BRE_1 form = null;
        private static CoreFormModel.FormModel model;
    }
}
