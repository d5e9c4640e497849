/*
 * Provides undo, redo and back/forward navigation for the application's forms on top of
 * CoreEventManager.EventManager. The small holder classes carry snapshots: FormTree_Object
 * describes one form's tree state, SavedPageOfForm keeps a page's fields, and the *_Value classes
 * pair the values a recorded action needs. HandleUndo and HandleRedo read the action at
 * formActions[currentFormAction].actions[currentAction], replay its previous or new side, and then
 * rerun the active P_BILAGEHANTERARE_1 form's post- and pre-processing while keeping its scroll
 * offset. UpdateUndoRedoButtons and UpdateNextPreviousButtons dim and disable ribbon buttons when
 * nothing lies in that direction, and Instance lazily creates the shared manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using CoreCommonTypes;
using CoreTableModel;
using CoreInfo;
using CoreConversionManager;
using CoreMainForm;
using WinSkattMainClass;
using CoreFormModel;
using GeneralFormsInit;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using System.Windows;
using System.Windows.Controls;
using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
using Page = CoreFormModel.Page;

namespace WinSkattEventManager
{
  /// <summary>
  /// Plain holder for one note entry; the constructor copies each argument into the field of the
  /// same meaning and does no checking.
  /// </summary>
  public class NoteTree_Object
  {
    public long formNo;
    public bool finished;
    public long multNo;
    public string link;
    public long enlNoInternal;
    public long enlNoExternal;

    public NoteTree_Object(long _formNo, bool _finished, string _link, long _multNo, long _enlNoInternal, long _enlNoExternal)
    {
      formNo = _formNo;
      multNo = _multNo;
      enlNoInternal = _enlNoInternal;
      enlNoExternal = _enlNoExternal;
      finished = _finished;
      link = _link;
    }
  }

  /// <summary>
  /// Snapshot of one form's tree state. Undo and redo match these to live forms by formNo and
  /// multNo together, and write sortNumber and finished back into the form's sort and save fields
  /// on its first page.
  /// </summary>
  public class FormTree_Object
  {
    public long formNo;
    public long multNo;
    public long enlNoInternal;
    public long enlNoExternal;
    public long sortNumber;
    public bool finished;
    public bool print;
    public string link;

    public FormTree_Object(long _formNo, bool _finished, string _link, long _multNo, long _enlNoInternal, long _enlNoExternal, bool _print, long _sortNumber)
    {
      formNo = _formNo;
      multNo = _multNo;
      enlNoInternal = _enlNoInternal;
      enlNoExternal = _enlNoExternal;
      finished = _finished;
      link = _link;
      print = _print;
      sortNumber = _sortNumber;
    }
  }

  /// <summary>
  /// Wraps a DataTable reference; the constructor stores the table exactly as passed, including
  /// null.
  /// </summary>
  public class ResBal_Object
  {
    public DataTable table;

    public ResBal_Object(DataTable _table)
    {
      table = _table;
    }
  }

  /// <summary>
  /// Holds the fields of one page, identified by pageNo. The list starts empty, so code that adds
  /// fields never meets a null list.
  /// </summary>
  public class SavedPageOfForm
  {
    public List<Field> fields;
    public long pageNo;

    public SavedPageOfForm()
    {
      fields = new List<Field>();
    }
  }

  /// <summary>
  /// Pairs the value before and after a change so that either side can be reapplied.
  /// </summary>
  public class NoteTreeChange_Value
  {
    public object previous_value;
    public object new_value;

    public NoteTreeChange_Value(object _previous_value, object _new_value)
    {
      previous_value = _previous_value;
      new_value = _new_value;
    }
  }

  /// <summary>
  /// Both values are cast to List&lt;FormTree_Object&gt; by HandleUndo and HandleRedo, so storing
  /// any other type here makes the replay throw InvalidCastException.
  /// </summary>
  public class FormTreeChange_Value
  {
    public object previous_value;
    public object new_value;

    public FormTreeChange_Value(object _previous_value, object _new_value)
    {
      previous_value = _previous_value;
      new_value = _new_value;
    }
  }

  /// <summary>
  /// For Delete actions, previous_object is read as a FormTree_Object and previous_values as a
  /// List&lt;SavedPageOfForm&gt;; with any other types the as-casts yield null.
  /// </summary>
  public class TreeDelete_Value
  {
    public object previous_object;
    public object previous_values;

    public TreeDelete_Value(object _previous_object, object _previous_values)
    {
      previous_values = _previous_values;
      previous_object = _previous_object;
    }
  }

  public class ResBalChange_Value
  {
    public object previous_value;
    public object new_value;

    public ResBalChange_Value(object _previous_value, object _new_value)
    {
      previous_value = _previous_value;
      new_value = _new_value;
    }
  }

  public class WinSkattEventManager : CoreEventManager.EventManager
  {
    /// <summary>
    /// Opacity given to unavailable navigation, undo and redo buttons; available buttons are set
    /// back to 1.0.
    /// </summary>
    private static double s_notAvailableButtonOpacity = 0.4;

    public WinSkattEventManager()
      : base()
    {
    }    

    /// <summary>
    /// Applies the previous side of the action at currentAction. The index itself is read here but
    /// never moved.
    /// </summary>
    public override void HandleUndo()
    {      
      // CanDeleteHistory stays false while the replay below edits forms and reprocesses the page,
      // and is set back to true only after the buttons are refreshed.
      P_BILAGEHANTERARE.CanDeleteHistory = false;      

      switch (formActions[currentFormAction].actions[formActions[currentFormAction].currentAction].type)
      {
        case CoreEventManager.ActionType.SetField:
          {
            // The multiplier is looked up from the stored enclNoInternal, serieNo and the form
            // number derived from controlNo. ProcessControl then reruns the form's rules on the
            // restored value before the controls are redrawn and focus returns to the field.
            CoreEventManager.SetField_Value realValue = (formActions[currentFormAction].actions[formActions[currentFormAction].currentAction].value) as CoreEventManager.SetField_Value;
            WinSkattMain.Instance.ActiveForm.SetField(realValue.controlNo, realValue.previous_value, WinSkattMain.Instance.FormModel.GetFormEnclNoInternal(realValue.enclNoInternal, realValue.serieNo, MainForm.ControlNoToFormNo(realValue.controlNo)).MultNo);
            WinSkattMain.Instance.ActiveForm.ProcessControl(realValue.controlNo);
            WinSkattMain.Instance.ActiveForm.UpdateCtrls();
            WinSkattMain.Instance.ActiveForm.SetFocusOnField(realValue.controlNo);
          }
          break;

        case CoreEventManager.ActionType.TreeChange:
          {
            FormTreeChange_Value realValue = (formActions[currentFormAction].actions[formActions[currentFormAction].currentAction].value) as FormTreeChange_Value;
            // Only forms in serie 1 are examined. For each of them the first snapshot with the
            // same multNo and formNo is applied and the inner loop stops; forms with no matching
            // snapshot keep their current state.
            for (int formIndex = 0; formIndex < WinSkattMain.Instance.FormModel.Formlist.Count; formIndex++)
            {
              Form form = WinSkattMain.Instance.FormModel.Formlist[formIndex] as Form;
              if (CoreInfo.ApplicationInfo.FormInfo.GetSerie(form.FormNo) == 1)
              {

                for (int index = 0; index < ((List<FormTree_Object>)realValue.previous_value).Count; index++)
                {
                  if ((((List<FormTree_Object>)realValue.previous_value)[index].multNo == form.MultNo) &&
                       (((List<FormTree_Object>)realValue.previous_value)[index].formNo == form.FormNo))
                  {
                    form.Finished = ((List<FormTree_Object>)realValue.previous_value)[index].finished;
                    form.MultNo = ((List<FormTree_Object>)realValue.previous_value)[index].multNo;
                    form.Link = ((List<FormTree_Object>)realValue.previous_value)[index].link;
                    form.EnclNoExternal = ((List<FormTree_Object>)realValue.previous_value)[index].enlNoExternal;

                    // The sort and save fields are written only where they are valid on the form's
                    // first page. PageSave receives 1 for a finished form and 0 otherwise.
                    if (WinSkattMain.Instance.AnyForm.GetIsFieldValid(MainForm.MakeControlNo(form.GetFirstPageNo(), (long)SpecialControlNumber.PageSortationNo), form.MultNo))
                    {
                      // The sort number comes from previous_value at the same index, like the
                      // other fields.
                      WinSkattMain.Instance.AnyForm.SetField(MainForm.MakeControlNo(form.GetFirstPageNo(), (long)SpecialControlNumber.PageSortationNo), ((List<FormTree_Object>)realValue.previous_value)[index].sortNumber, form.MultNo);
                    }

                    if (WinSkattMain.Instance.AnyForm.GetIsFieldValid(MainForm.MakeControlNo(form.GetFirstPageNo(), (long)SpecialControlNumber.PageSave), form.MultNo))
                    {
                      WinSkattMain.Instance.AnyForm.SetField(MainForm.MakeControlNo(form.GetFirstPageNo(), (long)SpecialControlNumber.PageSave), form.Finished == true ? 1 : 0, form.MultNo);
                    }

                    WinSkattMain.Instance.UpdateTabItemToWorksheetStatus(form.FormNo, form.MultNo, "form_tab");
                    WinSkattMain.Instance.UpdateTabItemToWorksheetText(form.FormNo, form.MultNo, "form_tab");

                    break;
                  }
                }
              }
            }
            // The scroll offset is captured before the page is reprocessed and stored in
            // startupVerticalOffset so the rebuilt view can return to the same position. The casts
            // require the active form to be a P_BILAGEHANTERARE_1, otherwise they throw
            // InvalidCastException.
            double scrollbarOffset = P_BILAGEHANTERARE_1_Init.GetActiveForm().MainScreen_Scroller.VerticalOffset;
            ((Forms.P_BILAGEHANTERARE_1)WinSkattMain.Instance.ActiveForm).PostProcessForm();
            ((Forms.P_BILAGEHANTERARE_1)WinSkattMain.Instance.ActiveForm).PreProcessForm();
            P_BILAGEHANTERARE.startupVerticalOffset = scrollbarOffset;
          }
          break;
        case CoreEventManager.ActionType.Delete:
          {
            // Undoing a delete recreates the form under the first free multNo, not under its old
            // one, and writes that number back into the stored snapshot. A later redo of the same
            // action reads realObject.multNo, so it deletes exactly this recreated copy.
            TreeDelete_Value realValue = (formActions[currentFormAction].actions[formActions[currentFormAction].currentAction].value) as TreeDelete_Value;
            FormTree_Object realObject = (realValue.previous_object) as FormTree_Object;
            List<SavedPageOfForm> savedPages = (realValue.previous_values) as List<SavedPageOfForm>;
            realObject.multNo = WinSkattMain.Instance.ActiveForm.GetFirstFreeMultNoInForm(realObject.formNo);

            Form form = WinSkattMain.Instance.CreateForm(realObject.formNo, realObject.multNo, realObject.enlNoInternal, realObject.enlNoExternal, realObject.link, 1, WinSkattMain.Instance.FormModel.Type);
            WinSkattMain.Instance.InitializeNewlyCreatedForm(form.FormNo, form.MultNo, false);
            WinSkattMain.Instance.CreateTabItemToWorksheet(form.FormNo, form.MultNo);

            // Walks the pages from the first one until GetNextPageNo returns 0. Each page's field
            // list is cleared and refilled with the saved fields whose pageNo matches; a page with
            // no saved entry is left empty, and several entries for the same page are appended in
            // order.
            long pageNo = form.GetFirstPageNo();
            while (pageNo != 0)
            {
              Page page = form.GetPage(pageNo);
              page.FieldList.Clear();
              for (int index = 0; index < savedPages.Count; index++)
              {
                if (savedPages[index].pageNo == page.PageNo)
                {
                  for (int fieldIndex = 0; fieldIndex < savedPages[index].fields.Count; fieldIndex++)
                  {
                    page.FieldList.Add(savedPages[index].fields[fieldIndex]);
                  }
                }
              }
              pageNo = form.GetNextPageNo(pageNo);
            }

            double scrollbarOffset = P_BILAGEHANTERARE_1_Init.GetActiveForm().MainScreen_Scroller.VerticalOffset;
            ((Forms.P_BILAGEHANTERARE_1)WinSkattMain.Instance.ActiveForm).PostProcessForm();
            ((Forms.P_BILAGEHANTERARE_1)WinSkattMain.Instance.ActiveForm).PreProcessForm();
            P_BILAGEHANTERARE.startupVerticalOffset = scrollbarOffset;
            break;
          }        

        default:
          break;
      }

      UpdateUndoRedoButtons();
      P_BILAGEHANTERARE.CanDeleteHistory = true;
    }

    /// <summary>
    /// Mirrors HandleUndo but applies the new side of the action. For a Delete action it removes
    /// the form again instead of rebuilding it.
    /// </summary>
    public override void HandleRedo()
    {
      P_BILAGEHANTERARE.CanDeleteHistory = false;

      switch (formActions[currentFormAction].actions[formActions[currentFormAction].currentAction].type)
      {
        case CoreEventManager.ActionType.SetField:
          {
            CoreEventManager.SetField_Value realValue = (formActions[currentFormAction].actions[formActions[currentFormAction].currentAction].value) as CoreEventManager.SetField_Value;
            WinSkattMain.Instance.ActiveForm.SetField(realValue.controlNo, realValue.new_value, WinSkattMain.Instance.FormModel.GetFormEnclNoInternal(realValue.enclNoInternal, realValue.serieNo, MainForm.ControlNoToFormNo(realValue.controlNo)).MultNo);
            WinSkattMain.Instance.ActiveForm.ProcessControl(realValue.controlNo);
            WinSkattMain.Instance.ActiveForm.UpdateCtrls();
            WinSkattMain.Instance.ActiveForm.GetControlObject(realValue.controlNo);
            WinSkattMain.Instance.ActiveForm.SetFocusOnField(realValue.controlNo);
          }
          break;

        case CoreEventManager.ActionType.TreeChange:
          {
            FormTreeChange_Value realValue = (formActions[currentFormAction].actions[formActions[currentFormAction].currentAction].value) as FormTreeChange_Value;
            for (int formIndex = 0; formIndex < WinSkattMain.Instance.FormModel.Formlist.Count; formIndex++)
            {
              Form form = WinSkattMain.Instance.FormModel.Formlist[formIndex] as Form;
              if (CoreInfo.ApplicationInfo.FormInfo.GetSerie(form.FormNo) == 1)
              {

                for (int index = 0; index < ((List<FormTree_Object>)realValue.new_value).Count; index++)
                {
                  if ((((List<FormTree_Object>)realValue.new_value)[index].multNo == form.MultNo) &&
                       (((List<FormTree_Object>)realValue.new_value)[index].formNo == form.FormNo))
                  {
                    form.Finished = ((List<FormTree_Object>)realValue.new_value)[index].finished;
                    form.MultNo = ((List<FormTree_Object>)realValue.new_value)[index].multNo;
                    form.Link = ((List<FormTree_Object>)realValue.new_value)[index].link;
                    form.EnclNoExternal = ((List<FormTree_Object>)realValue.new_value)[index].enlNoExternal;

                    if (WinSkattMain.Instance.AnyForm.GetIsFieldValid(MainForm.MakeControlNo(form.GetFirstPageNo(), (long)SpecialControlNumber.PageSortationNo), form.MultNo))
                    {
                      WinSkattMain.Instance.AnyForm.SetField(MainForm.MakeControlNo(form.GetFirstPageNo(), (long)SpecialControlNumber.PageSortationNo), ((List<FormTree_Object>)realValue.new_value)[index].sortNumber, form.MultNo);
                    }

                    if (WinSkattMain.Instance.AnyForm.GetIsFieldValid(MainForm.MakeControlNo(form.GetFirstPageNo(), (long)SpecialControlNumber.PageSave), form.MultNo))
                    {
                      WinSkattMain.Instance.AnyForm.SetField(MainForm.MakeControlNo(form.GetFirstPageNo(), (long)SpecialControlNumber.PageSave), form.Finished == true ? 1 : 0, form.MultNo);
                    }

                    WinSkattMain.Instance.UpdateTabItemToWorksheetStatus(form.FormNo, form.MultNo, "form_tab");
                    WinSkattMain.Instance.UpdateTabItemToWorksheetText(form.FormNo, form.MultNo, "form_tab");

                    break;
                  }
                }
              }
            }
            double scrollbarOffset = P_BILAGEHANTERARE_1_Init.GetActiveForm().MainScreen_Scroller.VerticalOffset;
            ((Forms.P_BILAGEHANTERARE_1)WinSkattMain.Instance.ActiveForm).PostProcessForm();
            ((Forms.P_BILAGEHANTERARE_1)WinSkattMain.Instance.ActiveForm).PreProcessForm();
            P_BILAGEHANTERARE.startupVerticalOffset = scrollbarOffset;
          }
          break;
        case CoreEventManager.ActionType.Delete:
          {
            TreeDelete_Value realValue = (formActions[currentFormAction].actions[formActions[currentFormAction].currentAction].value) as TreeDelete_Value;
            FormTree_Object realObject = (realValue.previous_object) as FormTree_Object;
            // The worksheet tab is removed only when the first and last multNo of the form are
            // equal, that is when a single instance is left. For example, with only multNo 1
            // present both calls return 1, so the tab goes before DeleteForm removes the form.
            if (WinSkattMain.Instance.FormModel.GetFirstMultNo(realObject.formNo) == WinSkattMain.Instance.FormModel.GetLastMultNo(realObject.formNo))
            {
              WinSkattMain.Instance.DeleteTabItemToWorksheet(realObject.formNo, realObject.multNo);
            }
            WinSkattMain.Instance.DeleteForm(realObject.formNo, realObject.multNo);

            double scrollbarOffset = P_BILAGEHANTERARE_1_Init.GetActiveForm().MainScreen_Scroller.VerticalOffset;
            ((Forms.P_BILAGEHANTERARE_1)WinSkattMain.Instance.ActiveForm).PostProcessForm();
            ((Forms.P_BILAGEHANTERARE_1)WinSkattMain.Instance.ActiveForm).PreProcessForm();
            P_BILAGEHANTERARE.startupVerticalOffset = scrollbarOffset;
            break;
          }
        default:
          break;
      }

      // The index is moved one step forward so that the buttons reflect the state after this redo,
      // then restored so it is unchanged on exit. With three actions and currentAction at 2, the
      // check sees 3, which equals the count, so redo is dimmed.
      formActions[currentFormAction].currentAction++;
      UpdateUndoRedoButtons();
      formActions[currentFormAction].currentAction--;
      P_BILAGEHANTERARE.CanDeleteHistory = true;
    }

    /// <summary>
    /// Brings both button pairs in line with the current action list and navigation position.
    /// </summary>
    public override void HandleInitialize()
    {
      UpdateUndoRedoButtons();
      UpdateNextPreviousButtons();
    }

    public override void HandleAdd()
    {
      UpdateUndoRedoButtons();
    }

    public override void HandleSetCurrentForm()
    {
      UpdateUndoRedoButtons();
      UpdateNextPreviousButtons();
    }

    /// <summary>
    /// Shows the entry at currentFormInFormsEntered. If ShowForm returns false, the index is moved
    /// one step toward the later entries, the opposite of HandleNextForm, and the buttons are
    /// refreshed.
    /// </summary>
    public override void HandlePreviousForm()
    {
      SetBusy(true);
      Form form = formsEntered[currentFormInFormsEntered] as Form;

      System.Windows.Controls.TabItem FormTab = WinSkattMain.Instance.MainWindow.FindName("FORM") as System.Windows.Controls.TabItem;
      int tabIndex = ((System.Windows.Controls.TabControl)FormTab.Parent).Items.IndexOf(FormTab);
      // The forms tab is represented in formsEntered by a pseudo form number of
      // long.MaxValue minus its tab index. For tab index 2 that is 9223372036854775805, and
      // navigation to it focuses the tab instead of calling ShowForm.
      long formNoFormTab = (long.MaxValue) - tabIndex;
      bool showForm = true;

      // A match with the pseudo number means the forms tab itself was recorded, so only focus
      // changes and showForm stays true.
      if (form.FormNo == formNoFormTab)
      {        
        FormTab.Focus();
      }
      else
      {
        showForm = WinSkattMain.Instance.ShowForm(formsEntered[currentFormInFormsEntered].FormNo, WinSkattMain.Instance.FormModel.GetFormEnclNoInternal(formsEntered[currentFormInFormsEntered].EnclNoInternal, formsEntered[currentFormInFormsEntered].SerieNo, formsEntered[currentFormInFormsEntered].FormNo).MultNo);
      }

      if (showForm == false)
      {
        currentFormInFormsEntered++;
      }
      UpdateNextPreviousButtons();
    }

    /// <summary>
    /// Same flow as HandlePreviousForm. When ShowForm returns false, the index is moved one step
    /// toward the earlier entries instead.
    /// </summary>
    public override void HandleNextForm()
    {
      SetBusy(true);
      Form form = formsEntered[currentFormInFormsEntered] as Form;
   
      System.Windows.Controls.TabItem FormTab = WinSkattMain.Instance.MainWindow.FindName("FORM") as System.Windows.Controls.TabItem;
      int tabIndex = ((System.Windows.Controls.TabControl)FormTab.Parent).Items.IndexOf(FormTab);
      long formNoFormTab = (long.MaxValue) - tabIndex;
      bool showForm = true;

      if (form.FormNo == formNoFormTab)
      {        
        FormTab.Focus();
      }
      else
      {
        showForm = WinSkattMain.Instance.ShowForm(formsEntered[currentFormInFormsEntered].FormNo, WinSkattMain.Instance.FormModel.GetFormEnclNoInternal(formsEntered[currentFormInFormsEntered].EnclNoInternal, formsEntered[currentFormInFormsEntered].SerieNo, formsEntered[currentFormInFormsEntered].FormNo).MultNo);
      }

      if (showForm == false)
      {
        currentFormInFormsEntered--;
      }
      UpdateNextPreviousButtons();
    }

    /// <summary>
    /// A null result from Preview_NextForm or Preview_PreviousForm means there is nothing in that
    /// direction. Each button then has its opacity, Focusable and IsEnabled set together so it both
    /// looks and behaves unavailable.
    /// </summary>
    public void UpdateNextPreviousButtons()
    {
      Button previousButton = WinSkattMain.Instance.MainWindow.FindName("rbPrevious") as Button;
      Button nextButton = WinSkattMain.Instance.MainWindow.FindName("rbNext") as Button;

      if (Preview_NextForm() == null)
      {
        nextButton.Opacity = s_notAvailableButtonOpacity;
        nextButton.Focusable = false;
        nextButton.IsEnabled = false;
      }
      else
      {
        nextButton.Opacity = 1.0;
        nextButton.Focusable = true;
        nextButton.IsEnabled = true;
      }

      if (Preview_PreviousForm() == null)
      {
        previousButton.Opacity = s_notAvailableButtonOpacity;
        previousButton.Focusable = false;
        previousButton.IsEnabled = false;
      }
      else
      {
        previousButton.Opacity = 1.0;
        previousButton.Focusable = true;
        previousButton.IsEnabled = true;
      }
    }

    /// <summary>
    /// The buttons come from the context panel, and the method returns early only when both of them
    /// are missing.
    /// </summary>
    public void UpdateUndoRedoButtons()
    {
      Button rbAngra = WinSkattMain.Instance.GetContextPanelItem("rbAngra...") as Button;
      Button rbGorOm = WinSkattMain.Instance.GetContextPanelItem("rbGorOm...") as Button;

      if (rbAngra == null && rbGorOm == null)
      {
        return;
      }

      // Because || short-circuits, the count and range tests run before
      // formActions[currentFormAction] is indexed. Undo is unavailable at currentAction 0, and
      // redo when currentAction equals actions.Count. With three actions and currentAction 3, undo
      // is enabled and redo dimmed.
      if (formActions.Count == 0 || currentFormAction >= formActions.Count || formActions[currentFormAction].currentAction == 0)
      {
        rbAngra.Opacity = s_notAvailableButtonOpacity;        
        rbAngra.Focusable = false;
        rbAngra.IsEnabled = false;
      }
      else
      {
        rbAngra.Opacity = 1.0;        
        rbAngra.Focusable = true;
        rbAngra.IsEnabled = true;
      }

      if (formActions.Count == 0 || currentFormAction >= formActions.Count || formActions[currentFormAction].currentAction == formActions[currentFormAction].actions.Count)
      {
        rbGorOm.Opacity = s_notAvailableButtonOpacity;        
        rbGorOm.Focusable = false;
        rbGorOm.IsEnabled = false;
      }
      else
      {
        rbGorOm.Opacity = 1.0;        
        rbGorOm.Focusable = true;
        rbGorOm.IsEnabled = true;
      }      
    }

    /// <summary>
    /// Hides the base Instance with new. On first access, while the base field is still null, it
    /// creates a WinSkattEventManager and returns that same object on later calls; an instance
    /// already stored in the base field is returned unchanged.
    /// </summary>
    public static new CoreEventManager.EventManager Instance
    {
      get
      {
        if (CoreEventManager.EventManager.instance == null)
        {
          CoreEventManager.EventManager.instance = new WinSkattEventManager();
        }
        return CoreEventManager.EventManager.instance;
      }
    }
  }
}
