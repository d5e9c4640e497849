/*
 * Ties a canvas's load and unload events to one shared P_ANVANDARINFO_1 form instance. On load it
 * derives page and multiple numbers from the root tab item and has the worksheet helpers create or
 * reuse the form, then runs their load step with the last focused control. On unload the helper's
 * result replaces the stored form. The form and model are static, so every instance of this class,
 * and GetActiveForm, see the same objects.
 */
using System.Windows;
using System.Windows.Controls;
using Forms;

using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls;
using WinSkattMainClass;
using CommonWinSkattFunctions;
using System.Windows.Controls.Primitives;
using System.Security.Cryptography;

namespace GeneralFormsInit
{
    public partial class P_ANVANDARINFO_1_Init : ResourceDictionary
    {
        private static Forms.P_ANVANDARINFO_1 form = null;
        private static CoreFormModel.FormModel model;
        
        public P_ANVANDARINFO_1_Init()
        {
        }

        public void CanvasLoaded(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.TabItem rootTabItem = WinSkattMain.Instance.GetRootTabItem();
            if (rootTabItem != null)
            {
                long worksheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                // Page number is the worksheet number times 1000; for example, worksheet 43 gives
                // page 43000.
                long pageNo = worksheetNo * 1000;
                // A tab without a Tag counts as multiple 0. A non-null Tag must be a boxed long
                // for the cast to succeed.
                long multNo = rootTabItem.Tag != null ? (long)rootTabItem.Tag : 0;
                long lastFocusedControlNo = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, multNo, pageNo);

                ActiveForm = WorksheetInit.GeneralFunctions.OnLoadedCreateInstance(pageNo, multNo, ActiveForm, sender) as Forms.P_ANVANDARINFO_1;

                // The load step runs only when creation returned a form of the expected type,
                // because the as cast yields null otherwise.
                if (ActiveForm != null)
                {
                    ActiveForm = WorksheetInit.GeneralFunctions.OnLoaded(pageNo, multNo, lastFocusedControlNo, ActiveForm, sender, e) as Forms.P_ANVANDARINFO_1;
                }
            }
        }

        public void CanvasUnloaded(object sender, RoutedEventArgs e)
        {
            ActiveForm = WorksheetInit.GeneralFunctions.OnUnloaded(ActiveForm) as Forms.P_ANVANDARINFO_1;
        }

        public static Forms.P_ANVANDARINFO_1 GetActiveForm()
        {
            return form;
        }

        public Forms.P_ANVANDARINFO_1 ActiveForm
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
