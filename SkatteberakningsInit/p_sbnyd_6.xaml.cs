/*
 * Connects a XAML canvas to its worksheet form object. On load it derives worksheet, form and
 * multiple numbers from the root tab item and fetches the last focused control. It then creates
 * the form and starts it through GeneralFunctions; on unload it hands the form back. Form and
 * model are static, so all instances of this class share them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using CoreFormModel;
using CoreInfo;
using WorksheetInit;

namespace SkatteberakningsInit
{
    public partial class P_SBNYD_6_Init
    {
        private static FormModel model;

        
        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.TabItem tItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            if (tItem != null)
            {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tItem.Name);
                // The form number is the worksheet number times 1000 plus 25; worksheet 7 gives
                // form 7025.
                long formNo = (worksheetNo * 1000 + 25);
                // A missing Tag means multiple 0; a present Tag must hold a boxed long.
                long multNo = (tItem.Tag != null) ? (long)tItem.Tag : 0;

                long focusedControlNo = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, multNo, formNo);

                // Skapa blankett-objektet
                form = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(formNo, multNo, form, sender) as Forms.P_SBNYD_6;

                // Starta (initiera blanketten)
                if (form != null)
                {
                    form = WorksheetInit.GeneralFunctions.OnLoaded(formNo, multNo, focusedControlNo, form, sender, e) as Forms.P_SBNYD_6;
                }               
            }
        }
        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            // The returned value replaces the static form.
            form = WorksheetInit.GeneralFunctions.OnUnloaded(form) as Forms.P_SBNYD_6;
        }

        private static Forms.P_SBNYD_6 form = null;
        public Forms.P_SBNYD_6 ActiveForm
        {
            get { return form; }
            set { form = value; }
        }

        public FormModel Model
        {
            set { model = value; }
            get { return model; }
        }		
    }
}
