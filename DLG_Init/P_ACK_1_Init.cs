using System.Windows;
using CoreFormModel;

namespace DLG_Init
{
    /// <summary>
    /// Interaction logic for p_ack_1.xaml
    /// </summary>
    public partial class P_ACK_1_Init : ResourceDictionary
    {
        /// <summary>
        /// All fields are static, so every instance of this class shares one form and one set of
        /// numbers.
        /// </summary>
        static Forms.P_ACK_1 form = null;

        static FormModel model;
        static long pageNo;
        static long multNo;
        static long fieldNo;

        public P_ACK_1_Init()
        {
        }

        public Forms.P_ACK_1 ActiveForm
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
            // Loaded and Unloaded on the DataTemplate canvas create the form and tear it down each
            // time the template is shown and removed.
            form = WorksheetInit.GeneralFunctions.OnLoadedDialog(model, pageNo, multNo, fieldNo, form, sender, e) as Forms.P_ACK_1;
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            form = WorksheetInit.GeneralFunctions.OnUnloadedDialog(form) as Forms.P_ACK_1;
        }
    }
}
