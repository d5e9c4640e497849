/*
 * Keeps a P_BAKGRUND_1 form, its FormModel and three long values in static fields behind instance
 * properties, so every instance of the class reads and writes the same values. Its Loaded and
 * Unloaded handlers are empty, so unlike the other Init classes shown, loading does not create the
 * form and unloading does not release it. The form stays whatever ActiveForm was last set to.
 */
using System.Windows;
using System.Windows.Controls;
using CoreFormModel;
using Forms;
using WorksheetInit;

namespace FormsInit
{
    public partial class P_BAKGRUND_1_Init : ResourceDictionary
    {

        /// <summary>
        /// Empty: loading the canvas neither creates a form nor changes any stored value.
        /// </summary>
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Empty as well, so the stored form outlives the canvas being unloaded.
        /// </summary>
        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {

        }
        
        private static P_BAKGRUND_1 form = null;

        public P_BAKGRUND_1 ActiveForm
        {
            set
            {
                form = value;
            }
            get
            {
                return form;
            }
        }

        private static FormModel model;
        public FormModel Model
        {
            set
            {
                model = value;
            }
            get
            {
                return model;
            }
        }
        
        /// <summary>
        /// pageNo, multNo and fieldNo start at 0 as default long values. Setting one through any
        /// instance changes it for all instances.
        /// </summary>
        private static long pageNo;
        public long PageNo
        {
            set
            {
                pageNo = value;
            }
            get
            {
                return pageNo;
            }
        }

        private static long multNo;
        public long MultNo
        {
            set
            {
                multNo = value;
            }
            get
            {
                return multNo;
            }
        }

        private static long fieldNo;
        public long FieldNo
        {
            set
            {
                fieldNo = value;
            }
            get
            {
                return fieldNo;
            }
        }
    }
}
