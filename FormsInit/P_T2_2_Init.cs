using CoreEventManager;
using CoreFormModel;
using CoreUtilities;
using System.Windows;
using System.Windows.Controls;
using WinSkattMainClass;
using WorksheetInit;

//-----------------------------------------------------------------------
//-------------------------- Huvudsakliga formen ------------------------
//-----------------------------------------------------------------------
namespace FormsInit
{
    public partial class P_T2_2_Init
    {
        /// <summary>
        /// Static, so every P_T2_2_Init instance shares one form. A second canvas of this type
        /// replaces the first.
        /// </summary>
        static Forms.P_T2_2 form = null;
        static CoreFormModel.FormModel model;

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            TabItem rootTabItem = (WinSkattMain.Instance.GetRootTabItem());
            TabItem subTabItem = (WinSkattMain.Instance.GetSubTabItem());
            // Only loads when the sub-tab's Tag parses to 220005. A set Tag must be a numeric
            // string, otherwise long.Parse throws.
            if (rootTabItem != null && subTabItem != null && subTabItem.Tag != null && long.Parse(subTabItem.Tag.ToString()) == 220005)
            {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                // The form number is the worksheet number times 1000, plus 5. For example,
                // worksheet 220 gives 220005.
                long formNo = worksheetNo * 1000 + 5;
                // An untagged root tab falls back to instance 0. A Tag that is not a boxed long
                // throws on the cast.
                long instanceId = rootTabItem.Tag != null ? (long)rootTabItem.Tag : 0;
                long elementNo = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instanceId, formNo);
                // The current form goes back in so an existing instance can be reused. A null
                // result skips the OnLoaded call.
                form = GeneralFunctions.OnLoadedCreateInstance(formNo, instanceId, form, sender) as Forms.P_T2_2;
                if (form != null) { form = GeneralFunctions.OnLoaded(formNo, instanceId, elementNo, form, sender, e) as Forms.P_T2_2; }
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // Whatever OnUnloaded returns replaces the shared form, so the next load starts from
            // that value.
            form = GeneralFunctions.OnUnloaded(form) as Forms.P_T2_2;
		}


		public Forms.P_T2_2 ActiveForm
		{
			get { return form; }
			set { form = value; }
		}
		public CoreFormModel.FormModel Model
		{
			get { return model; }
			set { model = value; }
		}
    }
}
