/*
 * Keeps a separate undo/redo list per form, a back/forward history of the forms visited, and the
 * last focused field on each form page. SetCurrentForm selects or creates the form's FormAction
 * and pushes the form into formsEntered; Add, Undo and Redo then work on that FormAction's list.
 * The base class only moves indices, and the virtual Handle methods that a derived manager
 * overrides do the actual work. The busy flag, set during Undo and Redo or through SetBusy, stops
 * Add from recording and stops SetCurrentForm from rewriting the history.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CoreFormModel;

namespace CoreEventManager
{
  public enum ActionType
  {
    SET_FIELD,
    NOTE_TREE_CHANGE,
    NOTE_TREE_DELETE,
    FORM_TREE_CHANGE,
    FORM_TREE_DELETE,
    // the names the WinSkatt event manager's undo and redo switch on
    SetField = SET_FIELD,
    TreeChange = FORM_TREE_CHANGE,
    Delete = FORM_TREE_DELETE
  };
  
  public class EventManager
  {
    #region Properties
    public List<FormLastFocusedElement> formLastFocusedElements = new List<FormLastFocusedElement>();

    /// <summary>
    /// Backs Instance; the constructor is protected, so only a derived type can create and assign
    /// one.
    /// </summary>
    protected static EventManager instance;


    /// <summary>
    /// One entry per form, each with its own undo list and position.
    /// </summary>
    public List<FormAction> formActions = new List<FormAction>();

    /// <summary>
    /// Index into formActions of the form that Add, Undo and Redo act on.
    /// </summary>
    protected int currentFormAction;
    
    /// <summary>
    /// While true, Add ignores new actions and SetCurrentForm leaves formsEntered unchanged.
    /// </summary>
    protected bool busy;


    /// <summary>
    /// Browser-like history: entries after currentFormInFormsEntered are forward history and are
    /// dropped when a new form is entered.
    /// </summary>
    public List<Form> formsEntered = new List<Form>();

    public int currentFormInFormsEntered;


    protected EventManager()
    {
    }


    public void Initialize()
    {
      this.currentFormAction = 0;
      for (int i = 0; i < formActions.Count; i++)
      {
        // Each inner list is cleared first, so any FormAction still referenced elsewhere is
        // emptied too.
        formActions[i].actions.Clear();
      }
      formActions.Clear();

      formsEntered.Clear();
      formLastFocusedElements.Clear();
      currentFormInFormsEntered = 0;

      HandleInitialize();
    }

    public class FormAction
    {
      /// <summary>
      /// Number of actions currently applied, kept between 0 and actions.Count; entries from
      /// actions[currentAction] onward can be redone.
      /// </summary>
      public int currentAction;

      public List<Action> actions = new List<Action>();

      public Form form;

      public FormAction()
      {

      }

    }   
    
    #endregion
    

    #region Methods

    /// <summary>
    /// Drops the last history entry, not the one at the current index, so formsEntered must be
    /// non-empty or RemoveAt(-1) throws.
    /// </summary>
    public void ForceGoToPreviousForm()
    {
      currentFormInFormsEntered--;
      formsEntered.RemoveAt(formsEntered.Count - 1);

      // At the start the index stays at 0 and no hook runs.
      if (currentFormInFormsEntered < 0)
      {
        currentFormInFormsEntered = 0;
      }
      else
      {
        HandlePreviousForm();
      }

    }
    public void PreviousForm()
    {
      currentFormInFormsEntered--;

      if (currentFormInFormsEntered < 0)
      {
        currentFormInFormsEntered = 0;
      }
      else
      {
        HandlePreviousForm();
      }

    }
    /// <summary>
    /// Moves forward, but past the end the index is clamped and HandleNextForm is skipped: with 3
    /// entries at index 2 it stays at 2. With an empty list the index becomes -1.
    /// </summary>
    public void NextForm() 
    {
      currentFormInFormsEntered++;
      if (currentFormInFormsEntered > formsEntered.Count - 1)
      {
        currentFormInFormsEntered = formsEntered.Count - 1;
      }
      else
      {
        HandleNextForm();
      }
    }

    /// <summary>
    /// Returns the following history entry without moving, or null at the end.
    /// </summary>
    public Form Preview_NextForm()
    {
      if (currentFormInFormsEntered + 1 > formsEntered.Count - 1)
      {
        return null;
      }
      {
        return formsEntered[this.currentFormInFormsEntered + 1];
      }
    }
    public Form Preview_PreviousForm()
    {
      // Returns null before the start, and also when the index has been left beyond the list.
      if ((currentFormInFormsEntered - 1 < 0 || currentFormInFormsEntered - 1 >= formsEntered.Count))
      {
        return null;
      }
      else
      {
        return formsEntered[this.currentFormInFormsEntered - 1];
      }

    }

    /// <summary>
    /// Matches by reference and clears only the first matching form's list. currentAction is left
    /// as is, and Add's clamp brings it back to 1 on the next entry.
    /// </summary>
    public void RemoveAllActionsOfForm(Form form)
    {
      for (int i = 0; i < formActions.Count; i++)
      {
        if (formActions[i].form == form)
        {
          formActions[i].actions.Clear();
          return;
        }

      }
    }
    public void RemoveFormsEntered()
    {
      formsEntered.Clear();
      HandleSetCurrentForm();
    }
    /// <summary>
    /// Acts only when the form has a FormAction, and that FormAction itself stays in formActions.
    /// </summary>
    public void RemoveFromFormEntered(Form form)
    {
      for (int i = 0; i < formActions.Count; i++)
      {
        if (formActions[i].form == form)
        {
          this.RemoveAllActionsOfForm(form);
          
          for (int j = 0; j < formsEntered.Count; j++)
          {
            if (formsEntered[j] == form)
            {
              formsEntered.RemoveAt(j);
              // Points at the newest remaining entry.
              currentFormInFormsEntered = formsEntered.Count - 1;
              // If the removed form was the current FormAction, falls back to the one before it,
              // or to 0 when it was first.
              if (i > 0 && currentFormAction == i)
              {
                currentFormAction = i - 1;
              }
              else if (currentFormAction == i)
              {
                currentFormAction = 0;
              }
              // Restarts the scan after a removal, so every occurrence of the form is dropped and
              // not just the first.
              j = -1;
            }
          }
          break;
        }

      }
      // Runs even when nothing matched.
      HandleInitialize();
    }
    

    public void SetCurrentForm(Form form)
    {
      bool found = false;
      for (int i = 0; i < formActions.Count; i++)
      {
        // Forms are matched by FormNo and MultNo, not by reference, so a new Form object for the
        // same form reuses its undo list.
        if (formActions[i].form.FormNo == form.FormNo &&  formActions[i].form.MultNo == form.MultNo)
        {
          found = true;
          currentFormAction = i;
          break;
        }
      }

      if (found == false)
      {
        FormAction new_formAction = new FormAction();

        new_formAction.form = form;

        formActions.Add(new_formAction);

        currentFormAction = formActions.Count - 1;
      }

      if (busy == false)
      {
        // Cuts the forward history. With [A,B,C] at index 0, the loop runs 3-1=2 times and removes
        // index 1 each time, leaving [A]. Pushing D then gives [A,D] at index 1.
        for (int i = this.formsEntered.Count - (this.currentFormInFormsEntered + 1); i > 0; i--)
        {
          formsEntered.RemoveAt(this.currentFormInFormsEntered + 1);
        }

        formsEntered.Add(this.formActions[currentFormAction].form);
        this.currentFormInFormsEntered = this.formsEntered.Count - 1;
      }

      // Reset unconditionally, so SetBusy(true) before this call affects only this one switch.
      SetBusy(false);

      HandleSetCurrentForm();
    }


    public void Add(Action action)
    {
      // Ignored while busy, so actions raised by the Undo or Redo handlers are not recorded. Also
      // ignored before any form is set.
      if (busy == false && formActions.Count > 0)
      {

        if (formActions[currentFormAction].actions.Count > 0 && formActions[currentFormAction].currentAction != formActions[currentFormAction].actions.Count &&
          formActions[currentFormAction].currentAction < formActions[currentFormAction].actions.Count)
        {

          // A new action discards the redo tail. With 5 actions and currentAction 3, indices 3 and
          // 4 are removed, the new one is appended and currentAction becomes 4.
          formActions[currentFormAction].actions.RemoveRange(formActions[currentFormAction].currentAction, formActions[currentFormAction].actions.Count - formActions[currentFormAction].currentAction);

        }

        formActions[currentFormAction].actions.Add(action);

        formActions[currentFormAction].currentAction = Math.Max(0, Math.Min(formActions[currentFormAction].actions.Count, formActions[currentFormAction].currentAction + 1));

        HandleAdd();

      }

    }

    public void Undo()
    {
      // Requires at least one FormAction, since currentFormAction indexes formActions directly.
      if (formActions[currentFormAction].actions.Count == 0)
      {
        return;
      }

      if (formActions[currentFormAction].currentAction == 0)
      {
        return;
      }

      busy = true;

      // The position moves back before HandleUndo, so the handler finds the entry to revert at
      // actions[currentAction].
      formActions[currentFormAction].currentAction = Math.Max(0, Math.Min(formActions[currentFormAction].actions.Count, formActions[currentFormAction].currentAction - 1));

      HandleUndo();

      busy = false;

      
    }

    public void Redo()
    {
      if (formActions[currentFormAction].actions.Count == 0)
      {
        return;
      }

      if (formActions[currentFormAction].currentAction == formActions[currentFormAction].actions.Count)
      {
        return;
      }

      busy = true;

      // HandleRedo runs before the position moves forward, so it also finds its entry at
      // actions[currentAction].
      HandleRedo();

      formActions[currentFormAction].currentAction = Math.Max(0, Math.Min(formActions[currentFormAction].actions.Count, formActions[currentFormAction].currentAction + 1));

      busy = false;
    }


    public void SetBusy(bool _busy)
    {
      busy = _busy;

    }

    /// <summary>
    /// Updates or adds, keyed first by formNo and multNo and then by pageNo; a new form gets an
    /// entry seeded with this page.
    /// </summary>
    public void SetLastFocusedElement(long formNo,long multNo, long pageNo, long fieldNo)
    {
      for (int i = 0; i < this.formLastFocusedElements.Count; i++)
      {
        if (formLastFocusedElements[i].formNo == formNo && formLastFocusedElements[i].multNo == multNo)
        {
          bool found = false;
          for (int j = 0; j < formLastFocusedElements[i].pageFields.Count; j++)
          {            
            if (formLastFocusedElements[i].pageFields[j].pageNo == pageNo)
            {
              formLastFocusedElements[i].pageFields[j].fieldNo = fieldNo;
              found = true;
              break;
            }
          }

          if (found == false)
          {
            FormLastFocusedElement.PageField pageField = new FormLastFocusedElement.PageField();
            pageField.pageNo = pageNo;
            pageField.fieldNo = fieldNo;
            formLastFocusedElements[i].pageFields.Add(pageField);
          }
          
          return;
        }
      }

      FormLastFocusedElement elm = new FormLastFocusedElement(formNo, multNo, pageNo, fieldNo);      
      formLastFocusedElements.Add(elm);

    }
    public long GetLastFocusedElement(long formNo, long multNo, long pageNo)
    {
      for (int i = 0; i < this.formLastFocusedElements.Count; i++)
      {
        if (formLastFocusedElements[i].formNo == formNo && formLastFocusedElements[i].multNo == multNo)
        {
          for (int j = 0; j < formLastFocusedElements[i].pageFields.Count; j++)
          {
            if (formLastFocusedElements[i].pageFields[j].pageNo == pageNo)
            {
              return formLastFocusedElements[i].pageFields[j].fieldNo;
            }
          }
        }
      }
      // 0 means no field was recorded for this form page.
      return 0;
    }

    /// <summary>
    /// These hooks do nothing here; derived managers override them to apply the changes.
    /// </summary>
    public virtual void HandleUndo()
    {
    
    }

    public virtual void HandleRedo()
    {

    }
    public virtual void HandleAdd()
    {
    }
    public virtual void HandleInitialize()
    {
    }
    public virtual void HandleSetCurrentForm()
    {
    }
    public virtual void HandlePreviousForm()
    { 
    }
    public virtual void HandleNextForm()
    {

    }
    #endregion



    #region Getters&Setters
    /// <summary>
    /// Returns null until a derived type assigns instance.
    /// </summary>
    public static EventManager Instance
    {
      get
      {
        return instance;
      }
    }

    #endregion

  }
}
