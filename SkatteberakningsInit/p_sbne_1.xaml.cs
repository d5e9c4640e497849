#pragma warning disable 1591

namespace SkatteberakningsInit
{
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using ActiproSoftware.Windows;
    
    
    /// <summary>
    /// P_SBNE_1_Init
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public partial class P_SBNE_1_Init : System.Windows.ResourceDictionary, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {

       /// <summary>
       /// Static, so every instance of this dictionary shares one form; a second load of the
       /// template reuses or replaces the form held here, and this field is handed back into each
       /// General Functions call.
       /// </summary>
       private static Forms.P_SBNE_1 form = null;
       
       /// <summary>
       /// Static and shared by all instances, like the form; nothing in this class assigns it
       /// except the Model setter.
       /// </summary>
       private static CoreFormModel.FormModel model;

        #region Methods

        /// <summary>
        /// Creates a new instance of the P_SBNE_1_Init class.
        /// </summary>
        public P_SBNE_1_Init()
                : 
                base()
        {
        }

        /// <summary>
        /// Handles the Loaded event of the Canvas control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event arguments.</param>
        public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // If no root tab is open, the handler does nothing and the form keeps whatever value
            // it had.
            System.Windows.Controls.TabItem rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            if (rootTabItem != null)
            {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                // This first page has offset 0, so the form number is the worksheet number times
                // 1000: worksheet 7 gives 7000. Later pages of the same worksheet add 5 and 10.
                long formID = worksheetNo * 1000;
                // Tag must hold a boxed long when set; a boxed int or any other type throws
                // InvalidCastException on unboxing. A missing Tag means object 0.
                long objectNo = rootTabItem.Tag != null ? (long)rootTabItem.Tag : 0;

                // Read before the form is created, so the focus saved for this worksheet, object
                // and form can be passed on to OnLoaded.
                long lastFocus = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, objectNo, formID);

                // The current form goes in and the result is kept, so the helper may reuse it; a
                // result of another type becomes null through "as".
                form =  WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formID, objectNo, form, sender) as Forms.P_SBNE_1;
                if (form != null)
                {
                    // Runs only when a form exists, and its result replaces the stored form.
                    form = WorksheetInit.GeneralFunctions.OnLoaded(formID, objectNo, lastFocus, form, sender, e) as Forms.P_SBNE_1;
                }
            }
        }

        /// <summary>
        /// Handles the Unloaded event of the Canvas control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event arguments.</param>
        public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The stored form is replaced by whatever OnUnloaded returns; a result that is not a
            // P_SBNE_1 leaves null.
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form)as Forms.P_SBNE_1;
        }

        #endregion

        /// <summary>
        /// Returns the Forms.P_SBNE_1 instance created by this initialization code.
        /// </summary>
        public Forms.P_SBNE_1 ActiveForm
        {
            get { return form; }
            // Writes the shared static field, so it changes the form seen by every instance and by
            // the next load.
            set { form = value; }
        }

        /// <summary>
        /// Gets or sets the model object for this initialization code.
        /// </summary>
        public CoreFormModel.FormModel Model
        {
            get { return model; }
            set { model = value; }
        }
    }
}

#pragma warning restore 1591
