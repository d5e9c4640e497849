namespace FormsInit
{
    #region P_2199_1_Init
    /// <summary>
    /// Init class for P_2199_1_Init
    /// </summary>
    public partial class P_2199_1_Init
    {
        /// <summary>
        /// Holds current model
        /// </summary>
        static CoreFormModel.FormModel model;

        /// <summary>
        /// Static, so one form is shared by every instance of this class and kept between loads.
        /// CanvasLoaded hands it back for reuse, and ActiveForm reads the same field.
        /// </summary>
        static Forms.P_2199_1 form = null;

        /// <summary>
        /// Event handler methid for the canvas in the window.
        /// This event handler get the tax-years data and loads it into the window with the help of WorksheetInit.GeneralFunctions.OnLoaded. Furthermore, it call the specifik form window class via the function OnLoadedCreateInstance.
        /// </summary>
	public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
	{
            // Get the current active tab and set the current year to it. Used for for fetching the right data in a new window
            System.Windows.Controls.TabItem rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();

            // No sub tab is consulted here, so the form loads under any sub tab whenever a root
            // tab exists. Without a root tab, form is left untouched.
            if (rootTabItem != null)
            {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);

                // Instance 0, so worksheetNo 12 gives 12000.
                long formId = worksheetNo * 1000;
                // Tag must be a boxed long, because unboxing will not convert an int. A null Tag
                // gives instanceId 0.
                long instanceId = rootTabItem.Tag != null ? (long)rootTabItem.Tag : 0;
                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                // A result of another type becomes null here, and OnLoaded is skipped.
                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as Forms.P_2199_1;
                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(formId, instanceId, lastFocusedElement, form, sender, e) as Forms.P_2199_1;
                }
            }
	}

        /// <summary>
        /// Event handler methid for the canvas in the window when it is unloaded, eg new form loads
        /// This event handler store canvas code to be able to reload it at next entrance
        /// </summary>
	public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
	{
            // Whatever OnUnloaded returns is what the next CanvasLoaded receives.
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_2199_1;
	}

        /// <summary>
        /// Get and set for active form
        /// Used for checking if spesifik window is open
        /// </summary>
        public Forms.P_2199_1 ActiveForm
        {
            get
            {
                return form;
            }
            set
            {
                form = value;
            }
        }

        /// <summary>
        /// Get and set for the current model
        /// </summary>
        public CoreFormModel.FormModel Model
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
    #endregion
}
