namespace SkatteberakningsInit
{
    using System.Windows;


    public partial class P_SSNE_3_Init : ResourceDictionary
    {
        /// <summary>
        /// Model property.
        /// </summary>
        private static CoreFormModel.FormModel model;

        /// <summary>
        /// Get canvas view.
        /// </summary>
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            // Without a root tab there is no worksheet to resolve, so nothing is created and
            // ActiveForm keeps its earlier value.
            System.Windows.Controls.TabItem tabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            if (tabItem != null)
            {
                long selectedWs = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tabItem.Name);
                // The form number is the worksheet number times 1000 plus this page's offset;
                // worksheet 3 gives 3010.
                long selectedForm = selectedWs * 1000 + 10;
                // A missing Tag means instance 0. A present Tag must hold a boxed long, since unboxing
                // any other type throws.
                long instanceId = tabItem.Tag != null ? (long)tabItem.Tag : 0;
                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(selectedWs, instanceId, selectedForm);

                // ActiveForm is static and shared by every instance of this dictionary, so an
                // earlier form can be passed in for reuse. A result of any other type becomes null
                // here, and OnLoaded is skipped.
                ActiveForm = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(selectedForm, instanceId, ActiveForm, sender) as Forms.P_SSNE_3;
                if (ActiveForm != null)

                {
                    ActiveForm = WorksheetInit.GeneralFunctions.OnLoaded(selectedForm, instanceId, lastFocusedElement, ActiveForm, sender, e) as Forms.P_SSNE_3;
                }
            }
        }

        /// <summary>
        /// Unload canvas view.
        /// </summary>
        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // The value OnUnloaded returns replaces the shared form, so the next load starts from
            // it.
            ActiveForm = WorksheetInit.GeneralFunctions.OnUnloaded(ActiveForm) as Forms.P_SSNE_3;
        }

        /// <summary>
        /// ActiveForm property.
        /// </summary>
        private static Forms.P_SSNE_3 form = null;

        /// <summary>
        /// Get active Form.
        /// </summary>
        public Forms.P_SSNE_3 ActiveForm { get { return form; } set { form = value; } }

        /// <summary>
        /// Get model.
        /// </summary>
        public CoreFormModel.FormModel Model { get { return model; } set { model = value; } }
    }
}
