/*
 * Builds and tears down the form shown on a canvas. CanvasLoaded derives a worksheet number, form
 * id and tab id from the root tab item and fetches the last focused element. It passes them
 * through two GeneralFunctions calls and keeps the form in a static field, which CanvasUnloaded
 * later hands back.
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
    public partial class P_CHKSIE_1_Init : ResourceDictionary
    {
      public P_CHKSIE_1_Init()
      {
      }

      /// <summary>
      /// Static, so all instances share one model through Model.
      /// </summary>
      private static CoreFormModel.FormModel model = null;

      public void CanvasLoaded(object sender, RoutedEventArgs e)
      {
        TabItem activeTabItem = WinSkattMain.Instance.GetRootTabItem();
        // Without a root tab item nothing happens, and form keeps its previous value.
        if (activeTabItem != null)
        {
          long wsNo = ApplicationInfo.FormInfo.GetWorksheetNo(activeTabItem.Name);
          // Worksheet 12, for example, gives form id 12000.
          long formId = wsNo * 1000;
          // A tab with no Tag counts as tab 0.
          long tabId = (activeTabItem.Tag != null) ? (long)activeTabItem.Tag : 0;

          long lastElemId = EventManager.Instance.GetLastFocusedElement(wsNo, tabId, formId);

          form = GeneralFunctions.OnLoadedCreateInstance(formId, tabId, form, sender) as P_CHKSIE_1;

          // The as cast yields null when the returned object is not this form type, and then
          // OnLoaded is skipped.
          if (form != null)
          {
            form = GeneralFunctions.OnLoaded(formId, tabId, lastElemId, form, sender, e) as P_CHKSIE_1;
          }
        }
      }

      public void CanvasUnloaded(object sender, RoutedEventArgs e)
      {
        // form takes whatever OnUnloaded returns; a result of another type leaves it null.
        form = GeneralFunctions.OnUnloaded(form) as P_CHKSIE_1;
      }

      private static P_CHKSIE_1 form = null;
      public P_CHKSIE_1 ActiveForm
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
