namespace FormsInit
{
    using Forms = Forms;
    using WinSkattMainClass = WinSkattMainClass;

    /// <summary>
    /// Interaction logic for P_BNM_1_Init.xaml
    /// </summary>
    public partial class P_BNM_1_Init
    {
        /// <summary>
        /// The current active form.
        /// </summary>
        /// <ModelIgnore />
        static Forms.P_BNM_1 form = null;

        /// <summary>
        /// Gets or sets the current active Form.
        /// </summary>
        public Forms.P_BNM_1 ActiveForm
        {
            // The getter and setter work on the static field, so every instance of this class sees
            // the same form.
            get
            {
                return form;
            }

            set
            {
                // Assigning here replaces the form that CanvasLoaded and CanvasUnloaded later pass
                // on.
                form = value;
            }
        }

        /// <summary>
        /// Loading class before InitializeComponent
        /// </summary>
		public P_BNM_1_Init()
		{
		}

        /// <summary>
        /// Canvas has been loaded and initializecomponents has been executed
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The routed event</param>
		public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
		{
            // Getting the selected root tab
            System.Windows.Controls.TabItem mainTab = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            
            // No sub tab is checked here, so any selected sub tab loads this form whenever a root
            // tab exists.
            if (mainTab != null)
            {
                // Calculating the worksheet no and indetifiers
                long wsNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(mainTab.Name);
                // The worksheet number is scaled by 1000 to give the form identifier. For example,
                // worksheet 6 gives 6000.
                long formIdentifier = wsNo * 1000;
                // Tag must box a long for this cast to succeed. With no Tag, the instance id is 0.
                long formInstanceId = mainTab.Tag != null ? (long)mainTab.Tag : 0;

                // Finding last element focused in the form
                long elementNo = CoreEventManager.EventManager.Instance.GetLastFocusedElement(wsNo, formInstanceId, formIdentifier);

                // Establising a form if this is the first time this function is called
                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formIdentifier, formInstanceId, form, sender) as Forms.P_BNM_1;
                
                // Initializing the loaded form
                if (form != null)
                {
                    // The returned form replaces the stored one. If the result is not a P_BNM_1,
                    // the cast yields null.
                    form = WorksheetInit.GeneralFunctions.OnLoaded(formIdentifier, formInstanceId, elementNo, form, sender, e) as Forms.P_BNM_1;
                }
            }
        }

		/// <summary>
		/// Canvas has been unloaded
		/// </summary>
		public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
		{
			// The stored form becomes whatever OnUnloaded returns. If that is not a P_BNM_1, it
			// becomes null.
			form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_BNM_1;
		}

        /// <summary>
        /// Gets or sets the current Model.
        /// </summary>
        static CoreFormModel.FormModel model;  
        /// <summary>
        /// The backing field is static, so all instances share one model.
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
}
