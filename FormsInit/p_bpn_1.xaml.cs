using System.Windows;
using System.Windows.Controls;

using WinSkattMainClass;
using CoreInfo;
using WorksheetInit;
using Forms;
using System.Printing;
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
    /// Interaction logic for P_BPN_1.xaml
    /// </summary>
    public partial class P_BPN_1_Init : ResourceDictionary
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

            // Without a root tab nothing is created or restored. This sheet does not check the sub
            // tab.
            if (currentTabItem != null)
            {
                long currentWS = ApplicationInfo.FormInfo.GetWorksheetNo(currentTabItem.Name);
                // The form number is the worksheet number times 1000 with no offset. Worksheet 12
                // gives 12000.
                long currentBlankettNo = currentWS * 1000;
                // The tag is unboxed as long, so it must hold a boxed long. A null tag gives
                // instance 0.
                long instanceId = currentTabItem.Tag != null ? (long)currentTabItem.Tag : 0;

                // Looked up before the form is created so the stored focus for this worksheet,
                // instance and form number can be restored afterwards.
                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(currentWS, instanceId, currentBlankettNo);

                // The stored static form is passed in so it can be reused. The result is kept even
                // when the cast yields null.
                form = GeneralFunctions.OnLoadedCreateInstance(currentBlankettNo, instanceId, form, sender) as P_BPN_1;
                // Restoring focus needs a form instance, so this step is skipped
                // when none came back.
                if (form != null)
                    form = GeneralFunctions.OnLoaded(currentBlankettNo, instanceId, lastFocusedElement, form, sender, e) as P_BPN_1;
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
            form = GeneralFunctions.OnUnloaded(form) as P_BPN_1;
        }

        #endregion

        /// <summary>
        /// Hämta och sätt formuläret
        /// </summary>
        public P_BPN_1 ActiveForm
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
        private static Forms.P_BPN_1 form = null;
        private static CoreFormModel.FormModel model;
    }
}
