using ActiproSoftware.Windows;
using CoreFormModel;
using CoreInfo;
using WorksheetInit;
using Forms;
using System;
using System.Windows;
using System.Windows.Controls;

namespace FormsInit
{
    public partial class P_LONFAAB_3_Init : ResourceDictionary
    {
        /// <summary>
        /// Static, so every instance of this dictionary shares one model.
        /// </summary>
        private static FormModel model = null;

        public FormModel Model { get => model; set => model = value; }

        /// <summary>
        /// Static so the form outlives a single load; it is handed back to OnLoadedCreateInstance,
        /// which may reuse it.
        /// </summary>
        private static Forms.P_LONFAAB_3 form = null;

        public Forms.P_LONFAAB_3 ActiveForm
        {
            get { return form; }
            set { form = value; }
        }

        /// <summary>
        /// Skapar formuläret vid formulärets laddning om det inte skapats tidigare
        /// Använder en singleton, för samma formulär under samma sessions
        /// </summary>   
        public void CanvasLoaded(Object sender, RoutedEventArgs e)
        {
            TabItem rootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
            TabItem subTabItem = WinSkattMainClass.WinSkattMain.Instance.GetSubTabItem();

            // Only the tab whose Tag parses to 782010 builds this page; a null or non-numeric Tag
            // makes this line throw.
            if (rootTabItem != null && long.Parse(subTabItem.Tag.ToString()) == 782010)
            {
                long worksheetNo = ApplicationInfo.FormInfo.GetWorksheetNo(rootTabItem.Name);
                // Worksheet number times 1000 plus 10, e.g. worksheet 7 gives 7010.
                long formularIdKey = worksheetNo * 1000 + 10;
                // A non-null Tag must hold a boxed long or the cast throws; no Tag means instance
                // 0.
                long instansNr = rootTabItem.Tag != null ? (long)rootTabItem.Tag : 0;

                /* Get which TextBoxLetter that were last focused and save in Id*/
                long focusedElementId = CoreEventManager.EventManager.Instance.GetLastFocusedElement(worksheetNo, instansNr, formularIdKey);

                // alla nödvändiga attribut skapas, plus att alla event kopplas till formuläret
                form = GeneralFunctions.OnLoadedCreateInstance(formularIdKey, instansNr, form, sender) as P_LONFAAB_3;

                // The as-cast gives null for any other type, and then loading and focus restore
                // are skipped.
                if (form != null)
                {
                    // Kod för att exekvea vid laddninge av formulär
                    form = GeneralFunctions.OnLoaded(formularIdKey, instansNr, focusedElementId, form, sender, e) as P_LONFAAB_3;
                }
            }
        }

        public void CanvasUnloaded(Object sender, RoutedEventArgs e)
        {
            // The returned value replaces the shared form for the next load.
            form = GeneralFunctions.OnUnloaded(form) as P_LONFAAB_3;
        }
    }
}
