using System;

namespace FormsInit
{
    #region P_2198_2_Init
    /// <summary>
    /// Init class for P_2198_2_Init
    /// </summary>
    public partial class P_2198_2_Init
    {
        /// <summary>
        /// Holds current model
        /// </summary>
        static CoreFormModel.FormModel model;

        /// <summary>
        /// Static, so one form is shared by every instance of this class and kept between loads.
        /// CanvasLoaded hands it back for reuse, and ActiveForm reads the same field.
        /// </summary>
        static Forms.P_2198_2 form = null;

        /// <summary>
        /// Event handler methid for the canvas in the window.
        /// This event handler get the tax-years data and loads it into the window with the help of WorksheetInit.GeneralFunctions.OnLoaded. Furthermore, it call the specifik form window class via the function OnLoadedCreateInstance.
        /// </summary>
	public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
	{
            // Get the current active tab and set the current year to it. Used for for fetching the right data in a new window
            System.Windows.Controls.TabItem rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();

            System.Windows.Controls.TabItem subTabItem = WinSkattMainClass.WinSkattMain.Instance.GetSubTabItem();

            // Acts only when the sub tab's Tag parses to 228005. Other sub tabs leave form
            // untouched, as does a missing sub tab or Tag. Once a root tab exists, a set Tag must
            // be numeric.
            if (rootTabItem != null && subTabItem != null && subTabItem.Tag != null && Int64.Parse(subTabItem.Tag.ToString()) == 228005)
            {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);

                // Instance 5, so worksheetNo 12 gives 12005. The added number must stay below 1000
                // to keep worksheets apart.
                long formId = worksheetNo * 1000 + 5;
                // Tag must be a boxed long, because unboxing will not convert an int. A null Tag
                // gives instanceId 0.
                long instanceId = rootTabItem.Tag != null ? (long)rootTabItem.Tag : 0;
                long lastFocusedElement = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formId);

                // A result of another type becomes null here, and OnLoaded is skipped.
                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formId, instanceId, form, sender) as Forms.P_2198_2;
                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(formId, instanceId, lastFocusedElement, form, sender, e) as Forms.P_2198_2;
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
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_2198_2;
	}

        /// <summary>
        /// Get and set for active form
        /// Used for checking if spesifik window is open
        /// </summary>
        public Forms.P_2198_2 ActiveForm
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
