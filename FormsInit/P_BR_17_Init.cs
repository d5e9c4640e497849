/*
 * Builds and tears down the form on a canvas, but only while one particular sub tab is active.
 * CanvasLoaded derives a worksheet number, form id and tab id from the root tab item. It passes
 * them, with the last focused element, through two GeneralFunctions calls. The form lives in a
 * static field that CanvasUnloaded hands back.
 */
using System.Windows;
using System.Windows.Controls;
using CoreMain;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using CoreTableModel;
using CoreFormModel;
using CoreEventManager;
using EventManager = CoreEventManager.EventManager;
using CoreInfo;
using WorksheetInit;
using Forms;
using WinSkattMainClass;

namespace FormsInit
{
    public partial class P_BR_17_Init : ResourceDictionary
    {

      public P_BR_17_Init()
      {
      }

      /// <summary>
      /// Static, so all instances share it through Model.
      /// </summary>
      private static CoreFormModel.FormModel model = null;

      public void CanvasLoaded(object sender, RoutedEventArgs e)
      {
        TabItem activeTabItem = WinSkattMain.Instance.GetRootTabItem();
        TabItem activeSubTabItem = WinSkattMain.Instance.GetSubTabItem();
        // Proceeds only when the root tab exists and the sub tab's Tag, parsed as a number, equals
        // 586080; otherwise nothing changes.
        if ((activeTabItem != null) && (long.Parse(activeSubTabItem.Tag.ToString()) == 586080))
        {
          long wsNo = ApplicationInfo.FormInfo.GetWorksheetNo(activeTabItem.Name);
          // Worksheet 12, for example, gives form id 12080.
          long formId = wsNo * 1000 + 80;
          long tabId = (activeTabItem.Tag != null) ? (long)activeTabItem.Tag : 0;

          long lastElemId = EventManager.Instance.GetLastFocusedElement(wsNo, tabId, formId);

          form = GeneralFunctions.OnLoadedCreateInstance(formId, tabId, form, sender) as P_BR_17;

          if (form != null)
          {
            form = GeneralFunctions.OnLoaded(formId, tabId, lastElemId, form, sender, e) as P_BR_17;
          }
        }
      }

      public void CanvasUnloaded(object sender, RoutedEventArgs e)
      {
        // A result of another type leaves form null.
        form = GeneralFunctions.OnUnloaded(form) as P_BR_17;
      }

      private static P_BR_17 form = null;
      public P_BR_17 ActiveForm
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

      public CoreFormModel.FormModel Model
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
    }
}
