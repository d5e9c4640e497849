namespace FormsInit
{
    using Forms = Forms;
    using WinSkattMainClass = WinSkattMainClass;

    /// <summary>
    /// Interaction logic for P_4314NY_2_Init.xaml
    /// </summary>
    public partial class P_4314NY_2_Init
    {
        /// <summary>
        /// The current active form.
        /// </summary>
        /// <ModelIgnore />
        static Forms.P_4314NY_2 form = null;

        /// <summary>
        /// Gets or sets the current active Form.
        /// </summary>
        public Forms.P_4314NY_2 ActiveForm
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
		public P_4314NY_2_Init()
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
            // Getting the selected sub tab
            System.Windows.Controls.TabItem subTab = WinSkattMainClass.WinSkattMain.Instance.GetSubTabItem();

            // Only the sub tab whose Tag reads 418005 initialises this form. Tag must be numeric
            // text, or long.Parse throws.
            if (mainTab != null &&long.Parse(subTab.Tag.ToString())==418005)
            {
                // Calculating the worksheet no and indetifiers
                long wsNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(mainTab.Name);
                // The offset 5 matches the sub tab check. For example, worksheet 4 gives 4005,
                // separate from the 4000 of the first page.
                long formIdentifier = wsNo * 1000 + 5;
                // Tag must box a long for this cast to succeed. With no Tag, the instance id is 0.
                long formInstanceId = mainTab.Tag != null ? (long)mainTab.Tag : 0;

                // Finding last element focused in the form
                long elementNo = CoreEventManager.EventManager.Instance.GetLastFocusedElement(wsNo, formInstanceId, formIdentifier);

                // Establising a form if this is the first time this function is called
                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formIdentifier, formInstanceId, form, sender) as Forms.P_4314NY_2;
                
                // Initializing the loaded form
                if (form != null)
                {
                    // The returned form replaces the stored one. If the result is not a
                    // P_4314NY_2, the cast yields null.
                    form = WorksheetInit.GeneralFunctions.OnLoaded(formIdentifier, formInstanceId, elementNo, form, sender, e) as Forms.P_4314NY_2;
                }
            }
        }

		/// <summary>
		/// Canvas has been unloaded
		/// </summary>
		public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
		{
			// The stored form becomes whatever OnUnloaded returns. If that is not a P_4314NY_2, it
			// becomes null.
			form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_4314NY_2;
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
