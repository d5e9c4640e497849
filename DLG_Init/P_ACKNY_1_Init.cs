/*
 * Builds the P_ACKNY_1 worksheet form when its canvas loads and tears it down when the canvas
 * unloads. The form and the model, page, multiple and field values sit in static fields, so every
 * instance of this class shares them. CanvasLoaded works out the page and multiple numbers from
 * the root tab item instead of using the stored values. It then hands them to
 * WorksheetInit.GeneralFunctions in two steps: create the instance, then run the load logic on it.
 * CanvasUnloaded passes the stored form back for teardown.
 */
using System.Windows;
using System.Windows.Controls;
using CoreFormModel;
using WinSkattMainClass;

namespace DLG_Init
{
    /// <summary>
    /// Interaction logic for p_ackny_1.xaml
    /// </summary>
    public partial class P_ACKNY_1_Init : ResourceDictionary
    {
        /// <summary>
        /// Static, so ActiveForm reads and writes the same form for every instance of this class.
        /// </summary>
        static Forms.P_ACKNY_1 form = null;

        /// <summary>
        /// The properties below only store these values; CanvasLoaded in this class never reads
        /// them.
        /// </summary>
        static FormModel model;
        static long pageNo;
        static long multNo;
        static long fieldNo;

        public P_ACKNY_1_Init()
        {
        }

        public Forms.P_ACKNY_1 ActiveForm
        {
            get { return form; }
            set { form = value; }
        }

        #region Model / Template Methods

        public FormModel Model
        {
            get { return model; }
            set { model = value; }
        }

        /// <summary>
        /// Gets or sets the active page number of the form.
        /// </summary>
        public long PageNo
        {
            get { return pageNo; }
            set { pageNo = value; }
        }

        /// <summary>
        /// Gets or sets the active multiple number of the form.
        /// </summary>
        public long MultNo
        {
            get { return multNo; }
            set { multNo = value; }
        }

        /// <summary>
        /// Gets or sets the focused field number of the form.
        /// </summary>
        public long FieldNo
        {
            get { return fieldNo; }
            set { fieldNo = value; }
        }

        #endregion //Model / Template Methods

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            // With no root tab item nothing happens, and form keeps whatever it held before.
            TabItem tabItem = WinSkattMain.Instance.GetRootTabItem();
            if (tabItem != null)
            {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tabItem.Name);
                // Page number is the worksheet number times 1000, e.g. worksheet 5 gives page
                // 5000.
                long formPageNo = worksheetNo * 1000;
                // A null Tag means multiple number 0; a non-null Tag is unboxed as long and throws
                // InvalidCastException if it holds another type.
                long formMultNo = tabItem.Tag != null ? (long)tabItem.Tag : 0;
                long lastFocusedField = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, formMultNo, formPageNo);

                // The `as` cast yields null when the created object is not a P_ACKNY_1, and then
                // OnLoaded is skipped.
                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formPageNo, formMultNo, form, sender) as Forms.P_ACKNY_1;
                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(formPageNo, formMultNo, lastFocusedField, form, sender, e) as Forms.P_ACKNY_1;
                }
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // Whatever OnUnloaded returns replaces the stored form, or null if it is not a
            // P_ACKNY_1.
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_ACKNY_1;
        }
    }
}
