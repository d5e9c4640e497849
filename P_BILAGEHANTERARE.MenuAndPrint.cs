/*
 * Runs the context-menu commands of a form-tree worksheet, collects forms for printing, and keeps
 * the declaration-check message panels in step with the warning manager. HandleMenuItemPressed
 * switches on a command string and acts on the form held in the clicked button's tag, or on every
 * selected tree element for the "Mul_" commands. The commands that change finished marks, print
 * marks or links take a GetCurrentForms snapshot before and after the change and queue both as one
 * FORM_TREE_CHANGE action, so the event manager can undo them. The print paths walk
 * TreeViewItem_Forms1, and TreeViewItem_Forms2 in the FLIK1 layout. PopulateDeklarationskontroll
 * rebuilds the message trees from MessageList, and SortObjects first matches current messages to
 * the stored DeklarationStatus entries, which keep each message's hidden flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using CoreMainForm;
using CoreTableModel;
using CoreSharedResources;
using CoreSharedResources.Dialogs;
using CoreFormModel;
using CoreInfo;
using WinSkattMainClass;
using CommonWinSkattFunctions;
using WinSkattEventManager;
using WinSkattWarningManager;



public partial class P_BILAGEHANTERARE : WinSkattGeneralFormWorksheet
{
    /// <summary>
    /// Dispatches one menu command for the tree element whose Button was clicked; for form commands
    /// the button's Tag is read as an ElementObject, and for "Show" and "Hide" as a
    /// DeklarationElements. A choice string that matches no case falls through the switch with no
    /// effect.
    /// </summary>
    public void HandleMenuItemPressed(string choice, Button button)
    {
        switch (choice)
        {
            #region Single forms

            // The order is snapshot, change, snapshot; the undo entry needs the state both before
            // and after the flag changes, so swapping these steps would record two identical
            // states.
            case "MarkDone":
                // To be able to save copy of current state for later use in undo
                object current0 = GetCurrentForms();

                ((ElementObject)button.Tag).Form.Finished = true;

                // Where in history do we want the change to take place?
                object current1 = GetCurrentForms();

                // The action is queued only after the change is complete, so the "after" snapshot
                // already holds the finished flag.
                WinSkattEventManager.WinSkattEventManager.Instance.Add(new CoreEventManager.Action(CoreEventManager.ActionType.FORM_TREE_CHANGE, new WinSkattEventManager.FormTreeChange_Value(current0, current1)));

                // Runs after the flag is set, so the element's messages are rebuilt from the new
                // state.
                InitializeMessages(button);
                // The value written is 1 here and 0 in UnMarkDone; the control number is derived
                // from the form's FormNo with the arguments 1 and 888 as given, and the write is
                // aimed at this form's MultNo instance.
                SetField(MainForm.FormNoToControlNo(GetElementObject(button).Form.FormNo, 1, 888), 1, GetElementObject(button).Form.MultNo);   // update finished field
                // Hands the changed form to the main window so the tab for this worksheet shows
                // the new status.
                WinSkattMain.Instance.UpdateTabItemToWorksheetStatus(GetElementObject(button).Form);
            break;

            case "UnMarkDone":
                // To be able to save copy of current state for later use in undo
                object current3 = GetCurrentForms();

                // Mirrors MarkDone step for step, clearing the flag and writing 0 to the same
                // field.
                GetElementObject(button).Form.Finished = false;

                // Where in history do we want the change to take place?
                object current4 = GetCurrentForms();

                WinSkattEventManager.WinSkattEventManager.Instance.Add(new CoreEventManager.Action(CoreEventManager.ActionType.FORM_TREE_CHANGE, new WinSkattEventManager.FormTreeChange_Value(current3, current4)));

                InitializeMessages(button);
                SetField(MainForm.FormNoToControlNo(GetElementObject(button).Form.FormNo, 1, 888), 0, GetElementObject(button).Form.MultNo);   // update finished field
                WinSkattMain.Instance.UpdateTabItemToWorksheetStatus(GetElementObject(button).Form);
            break;

            case "MarkPrint":
                // To be able to save copy of current state for later use in undo
                object current5 = GetCurrentForms();

                // Print marks are kept by WinSkattMain and keyed on FormNo plus EnclNoInternal,
                // not on MultNo; no field is written, and the context panels are refreshed instead
                // of the tab status.
                WinSkattMain.Instance.SetPrintForm(GetElementObject(button).Form.FormNo, GetElementObject(button).Form.EnclNoInternal, true);

                // Where in history do we want the change to take place?
                object current6 = GetCurrentForms();

                WinSkattEventManager.WinSkattEventManager.Instance.Add(new CoreEventManager.Action(CoreEventManager.ActionType.FORM_TREE_CHANGE, new WinSkattEventManager.FormTreeChange_Value(current5, current6)));

                InitializeMessages(button);
                UpdateContextPanels();
            break;

            // Same sequence as MarkPrint with the mark cleared.
            case "UnMarkPrint":

                // To be able to save copy of current state for later use in undo
                object current7 = GetCurrentForms();

                WinSkattMain.Instance.SetPrintForm(GetElementObject(button).Form.FormNo, GetElementObject(button).Form.EnclNoInternal, false);

                // Where in history do we want the change to take place?
                object current8 = GetCurrentForms();

                WinSkattEventManager.WinSkattEventManager.Instance.Add(new CoreEventManager.Action(CoreEventManager.ActionType.FORM_TREE_CHANGE, new WinSkattEventManager.FormTreeChange_Value(current7, current8)));

                InitializeMessages(button);
                UpdateContextPanels();
            break;

            // Only navigates to the form instance, so no undo entry is recorded.
            case "Goto":
                WinSkattMain.Instance.ShowForm(GetElementObject(button).Form.FormNo, GetElementObject(button).Form.MultNo);
            break;

            // Deleting asks for confirmation first, and the message text doubles as the dialog
            // title.
            case "Del":
                string message1 = "Är du säker på att du vill ta bort blanketten?";
                QuickMessage.ReturnValue returnValue = QuickMessage.Show(message1, message1, QuickMessage.Type.YESNO, QuickMessage.Image.QUESTION, false);
                // Any answer other than YES leaves the case before anything is saved or removed.
                if (returnValue != QuickMessage.ReturnValue.YES)
                {
                     break;
                }

                // Save all old data to a textstring so that the form can be recreated later if undo is called.
                Form oldForm = GetElementObject(button).Form;
                // The form's pages are saved field by field so that the undo action can rebuild
                // the form after it is deleted.
                List<SavedPageOfForm> oldFields = new List<SavedPageOfForm>();

                // Pages are walked through GetFirstPageNo and GetNextPageNo, and a page number of
                // 0 ends the walk; a form whose first page number is 0 saves an empty list.
                long pageNo = oldForm.GetFirstPageNo();
                while (pageNo != 0)
                {
                    CoreFormModel.Page page = oldForm.GetPage(pageNo);

                    SavedPageOfForm tempPage = new SavedPageOfForm();
                    // A page that GetPage cannot return is still saved, with no fields, under its
                    // page number, so the saved list keeps every page number in sequence.
                    if (page != null)
                    {
                        for (int i = 0; i < page.FieldList.Count; i++)
                        {
                            tempPage.fields.Add(new Field(page.FieldList[i] as Field));
                        }
                    }
                    tempPage.pageNo = pageNo;

                    pageNo = oldForm.GetNextPageNo(pageNo);

                    oldFields.Add(tempPage);
                }

                // Captures the form's identity, links, finished flag, current print mark and the
                // tree element's SortNumber; together with oldFields this goes into a
                // FORM_TREE_DELETE action, queued while the form still exists.
                FormTree_Object tempObject = new FormTree_Object(oldForm.FormNo, oldForm.Finished, oldForm.Link, oldForm.MultNo, oldForm.EnclNoInternal, oldForm.EnclNoExternal, WinSkattMain.Instance.GetPrintForm(oldForm.FormNo, oldForm.EnclNoInternal), GetElementObject(button).SortNumber);

                // To be able to save copy of old state for later use in undo.
                WinSkattEventManager.WinSkattEventManager.Instance.Add(new CoreEventManager.Action(CoreEventManager.ActionType.FORM_TREE_DELETE, new WinSkattEventManager.TreeDelete_Value(tempObject, oldFields)));

                // Get first "fördelning" to draw connecting line to.
                TreeViewItem firstItem;

                // The first item of a tree is the node whose children the top-level elements are
                // indexed against; in FLIK1 the linked-form check picks which of the two trees
                // that is, while other layouts always use the first tree.
                if (BilagehanterareType == Type.FLIK1)
                {
                    if (CheckLinkedForms(GetElementObject(button).Form))
                    {
                        firstItem = TreeViewItem_Forms1.Items[0] as TreeViewItem;
                    }
                    else
                    {
                        firstItem = TreeViewItem_Forms2.Items[0] as TreeViewItem;
                    }
                }
                else
                {
                    firstItem = TreeViewItem_Forms1.Items[0] as TreeViewItem;
                }

                // The form and its worksheet tab are removed from the model before the tree items
                // are dismantled.
                WinSkattMain.Instance.DeleteForm(GetElementObject(button).Form.FormNo, GetElementObject(button).Form.MultNo);
                WinSkattMain.Instance.DeleteTabItemToWorksheet(GetElementObject(button).Form.FormNo, GetElementObject(button).Form.MultNo);

                // The loop runs until the deleted element's TreeViewItem has no children left;
                // each pass gives DisconnectChildren the position, among firstItem's items, of the
                // element's top parent.
                while ((((button.Parent as StackPanel).Parent as TreeViewItem)).Items.Count > 0)
                {
                    DisconnectChildren(((button.Parent as StackPanel).Parent as TreeViewItem), firstItem.Items.IndexOf(GetFirstParentOfItem((button.Parent as StackPanel).Parent as TreeViewItem)));
                }
                // The element itself is removed only after its children have been detached.
                RemoveElement((button.Parent as StackPanel).Parent as TreeViewItem);

                // Sort values are renumbered in both trees; the second tree can be null, so it is
                // checked first.
                UpdateText(TreeViewItem_Forms1);
                if (TreeViewItem_Forms2 != null)
                {
                    UpdateText(TreeViewItem_Forms2);
                }

                // A layout pass is forced before the connecting lines are destroyed and redrawn,
                // so the new lines use the positions after the removal; the message panel is then
                // rebuilt without the deleted form.
                Canvas.UpdateLayout();
                DestroyLines();
                UpdateLines();
                UpdateContextPanels();
                PopulateDeklarationskontroll();
            break;
            #endregion // single form

            // A new instance is created only for forms that allow several instances; for any other
            // form the command does nothing. No undo entry is recorded.
            case "New":
                Form newForm = null;
                if (CoreInfo.ApplicationInfo.FormInfo.IsMultiple(GetElementObject(button).Form.FormNo))
                {
                    long formNo = GetElementObject(button).Form.FormNo;
                    // The new instance takes the next multiple number, e.g. a last MultNo of 3
                    // gives 4; it inherits the clicked form's Link and is then opened.
                    long multNo = FormModel.GetLastMultNo(formNo) + 1;

                    newForm = WinSkattMain.Instance.CreateForm(formNo, multNo);
                    newForm.Link = GetElementObject(button).Form.Link;

                    WinSkattMain.Instance.ShowForm(formNo, multNo);
                }
            break;

            // The "before" snapshot is taken ahead of the link removal, but it is queued only if
            // the removal succeeds.
            case "RemoveLink":
                object current26 = GetCurrentForms();

                // The linked-form check decides which tree's first item provides the parent index
                // used to disconnect the element.
                if (CheckLinkedForms(GetElementObject(button).Form))
                {
                    if (RemoveLinkOfForm(GetElementObject(button).Form, false))
                    {
                        DisconnectChild((button.Parent as StackPanel).Parent as TreeViewItem, (TreeViewItem_Forms1.Items[0] as TreeViewItem).Items.IndexOf(GetFirstParentOfItem((button.Parent as StackPanel).Parent as TreeViewItem)));
                    }
                    else
                    {
                        // When RemoveLinkOfForm returns false, the command leaves here with no
                        // undo entry and no redraw.
                        break;
                    }
                }
                else
                {
                    if (RemoveLinkOfForm(GetElementObject(button).Form, false))
                    {
                        DisconnectChild((button.Parent as StackPanel).Parent as TreeViewItem, (TreeViewItem_Forms2.Items[0] as TreeViewItem).Items.IndexOf(GetFirstParentOfItem((button.Parent as StackPanel).Parent as TreeViewItem)));
                    }
                    else
                    {
                        break;
                    }
                }

                // Where in history do we want the change to take place?
                object current27 = GetCurrentForms();

                // Lines are rebuilt only after the change is recorded, and only on the success
                // path.
                WinSkattEventManager.WinSkattEventManager.Instance.Add(new CoreEventManager.Action(CoreEventManager.ActionType.FORM_TREE_CHANGE, new WinSkattEventManager.FormTreeChange_Value(current26, current27)));

                Canvas.UpdateLayout();
                DestroyLines();
                UpdateLines();
            break;

            // Prints just the clicked form, through the same Print call the bulk print paths use
            // with a list.
            case "Print":
                {
                    List<Form> tmpForms = new List<Form>();

                    tmpForms.Add(GetElementObject(button).Form);

                    WinSkattMain.Instance.Print(tmpForms);

                    tmpForms.Clear();
                }
            break;

            #region Multiple forms

            // The bulk commands record one undo action for the whole selection rather than one per
            // form.
            case "Mul_MarkDone":
                // To be able to save copy of current state for later use in undo
                object current9 = GetCurrentForms();

                // Loop thru the TreeView (to get the indexes)
                List<TreeViewItem> Elements9 = new List<TreeViewItem>();
                // The selection always comes from the first tree, and from the second tree only in
                // the FLIK1 layout.
                GetSelectedElements(TreeViewItem_Forms1, ref Elements9);
                if (BilagehanterareType == Type.FLIK1)
                {
                    GetSelectedElements(TreeViewItem_Forms2, ref Elements9);
                }

                // Each selected element gets the same steps as the single MarkDone: flag,
                // messages, finished field and tab status.
                for (int i = 0; i < Elements9.Count; i++)
                {
                    // Find buttons from indexes
                    Button tempButton = GetButton(Elements9[i]);

                    GetElementObject(tempButton).Form.Finished = true;
                    InitializeMessages(tempButton);
                    SetField(MainForm.FormNoToControlNo(GetElementObject(tempButton).Form.FormNo, 1, 888), 1, GetElementObject(tempButton).Form.MultNo);   // update finished field
                    WinSkattMain.Instance.UpdateTabItemToWorksheetStatus(GetElementObject(tempButton).Form);
                }

                Elements9.Clear();

                 // Where in history do we want the change to take place?
                object current10 = GetCurrentForms();

                // The "after" snapshot is taken once, after every selected form has been changed.
                WinSkattEventManager.WinSkattEventManager.Instance.Add(new CoreEventManager.Action(CoreEventManager.ActionType.FORM_TREE_CHANGE, new WinSkattEventManager.FormTreeChange_Value(current9, current10)));
            break;

            // Same as Mul_MarkDone with the flag cleared and 0 written to the finished field.
            case "Mul_UnMarkDone":
                // To be able to save copy of current state for later use in undo
                object current11 = GetCurrentForms();

                // Loop thru the TreeView (to get the indexes)
                List<TreeViewItem> Elements10 = new List<TreeViewItem>();
                GetSelectedElements(TreeViewItem_Forms1, ref Elements10);                
                if (BilagehanterareType == Type.FLIK1)
                {
                    GetSelectedElements(TreeViewItem_Forms2, ref Elements10);
                }

                for (int i = 0; i < Elements10.Count; i++)
                {
                    // Find buttons from indexes
                    Button tempButton = GetButton(Elements10[i]);
                    GetElementObject(tempButton).Form.Finished = false;

                    InitializeMessages(tempButton);
                    SetField(MainForm.FormNoToControlNo(GetElementObject(tempButton).Form.FormNo, 1, 888), 0, GetElementObject(tempButton).Form.MultNo);   // update finished field
                    WinSkattMain.Instance.UpdateTabItemToWorksheetStatus(GetElementObject(tempButton).Form);
                }

                Elements10.Clear();

                // Where in history do we want the change to take place?
                object current12 = GetCurrentForms();

                WinSkattEventManager.WinSkattEventManager.Instance.Add(new CoreEventManager.Action(CoreEventManager.ActionType.FORM_TREE_CHANGE, new WinSkattEventManager.FormTreeChange_Value(current11, current12)));
            break;

            // Sets the print mark on every selected form, keyed on FormNo and EnclNoInternal as in
            // MarkPrint.
            case "Mul_MarkPrint":
                // To be able to save copy of current state for later use in undo
                object current13 = GetCurrentForms();

                List<TreeViewItem> Elements13 = new List<TreeViewItem>();
                GetSelectedElements(TreeViewItem_Forms1, ref Elements13);
                if (BilagehanterareType == Type.FLIK1)
                {
                    GetSelectedElements(TreeViewItem_Forms2, ref Elements13);
                }


                for (int i = 0; i < Elements13.Count; i++)
                {
                    WinSkattMain.Instance.SetPrintForm(GetElementObject(GetButton(Elements13[i])).Form.FormNo,
                        GetElementObject(GetButton(Elements13[i])).Form.EnclNoInternal, true);

                    InitializeMessages(GetButton(Elements13[i]));
                }

                Elements13.Clear();

                // Where in history do we want the change to take place?
                object current14 = GetCurrentForms();

                WinSkattEventManager.WinSkattEventManager.Instance.Add(new CoreEventManager.Action(CoreEventManager.ActionType.FORM_TREE_CHANGE, new WinSkattEventManager.FormTreeChange_Value(current13, current14)));

                // The context panels are refreshed once, after the whole batch.
                UpdateContextPanels();
            break;

            // Same as Mul_MarkPrint with the marks cleared.
            case "Mul_UnMarkPrint":
                // To be able to save copy of current state for later use in undo
                object current15 = GetCurrentForms();

                List<TreeViewItem> Elements14 = new List<TreeViewItem>();
                GetSelectedElements(TreeViewItem_Forms1, ref Elements14);
                if (BilagehanterareType == Type.FLIK1)
                {
                    GetSelectedElements(TreeViewItem_Forms2, ref Elements14);
                }


                for (int i = 0; i < Elements14.Count; i++)
                {
                    WinSkattMain.Instance.SetPrintForm(GetElementObject(GetButton(Elements14[i])).Form.FormNo,
                        GetElementObject(GetButton(Elements14[i])).Form.EnclNoInternal, false);

                    InitializeMessages(GetButton(Elements14[i]));
                }

                Elements14.Clear();

                // Where in history do we want the change to take place?
                object current16 = GetCurrentForms();

                WinSkattEventManager.WinSkattEventManager.Instance.Add(new CoreEventManager.Action(CoreEventManager.ActionType.FORM_TREE_CHANGE, new WinSkattEventManager.FormTreeChange_Value(current15, current16)));

                UpdateContextPanels();
                break;

            // After a YES answer, deletion of the whole selection is left to
            // DeleteSelectedElements, and the message panel is then rebuilt.
            case "Mul_Del":
                string message2 = "Är du säker på att du vill ta bort de markerade blanketterna?";
                QuickMessage.ReturnValue returnValue2 = QuickMessage.Show(message2, message2, QuickMessage.Type.YESNO, QuickMessage.Image.QUESTION, false);
                if (returnValue2 == QuickMessage.ReturnValue.YES)
                {
                    DeleteSelectedElements();
                    PopulateDeklarationskontroll();
                }
            break;

            // Unlike the other bulk commands, this one records undo and redraws only when at least
            // one link was actually removed.
            case "Mul_RemoveLink":
                // Save old state for undo.
                object current28 = GetCurrentForms();

                // Loop thru the TreeView (to get the indexes)
                List<TreeViewItem> Elements5 = new List<TreeViewItem>();
                GetSelectedElements(TreeViewItem_Forms1, ref Elements5);
                if (BilagehanterareType == Type.FLIK1)
                {
                    GetSelectedElements(TreeViewItem_Forms2, ref Elements5);
                }

                // Set by any successful removal, so a selection with no linked forms leaves the
                // history and the lines untouched.
                bool changeExists = false;
                for (int i = 0; i < Elements5.Count; i++)
                {
                    // Find buttons from indexes
                    if (RemoveLinkOfForm(GetElementObject(GetButton(Elements5[i])).Form, false))
                    {
                        changeExists = true;
                        // The parent index is looked up in TreeViewItem_Forms1.Items for every
                        // element, whichever tree the element came from.
                        DisconnectChild(Elements5[i] as TreeViewItem, TreeViewItem_Forms1.Items.IndexOf(GetFirstParentOfItem(Elements5[i])));
                    }
                }
                Elements5.Clear();

                if (changeExists)
                {
                    Canvas.UpdateLayout();
                    DestroyLines();
                    UpdateLines();

                    // Where in history do we want the change to take place?
                    object current29 = GetCurrentForms();

                    WinSkattEventManager.WinSkattEventManager.Instance.Add(new CoreEventManager.Action(CoreEventManager.ActionType.FORM_TREE_CHANGE, new WinSkattEventManager.FormTreeChange_Value(current28, current29)));
                }
            break;
            #endregion // Multiple forms

            // The hidden flag is changed both on the button's element and on every
            // DeklarationStatus entry with the same index, because the status list is what
            // survives the next rebuild of the message trees.
            case "Show":
                GetDeklarationElementObject(button).hidden = false;
                button.Foreground = Brushes.Black;
                // All matching entries are updated, not just the first.
                for (int i = 0; i < DeklarationStatus.Count; i++)
                {
                    if (DeklarationStatus[i].index == GetDeklarationElementObject(button).index)
                    {
                        DeklarationStatus[i].isHidden = false;
                    }
                }
                UpdateDeklarationItems(TreeView4);
                UpdateDeklarationItems(TreeView5);                
            break;

            // Same as "Show" with the flag set and the text greyed.
            case "Hide":
                GetDeklarationElementObject(button).hidden = true;
                button.Foreground = Brushes.Gray;
                for (int i = 0; i < DeklarationStatus.Count; i++)
                {
                    if (DeklarationStatus[i].index == GetDeklarationElementObject(button).index)
                    {
                        DeklarationStatus[i].isHidden = true;
                    }
                }
                UpdateDeklarationItems(TreeView4);
                UpdateDeklarationItems(TreeView5);                
            break;            
        }         
    }

    /// <summary>
    /// Appends to tmpForms the forms found up to four levels below treeViewItem; deeper items are
    /// not visited, and children that are not TreeViewItems are skipped. Only forms whose series is
    /// 1 are kept, and all of them when getAllForms is true, otherwise only those with a print
    /// mark.
    /// </summary>
    public static void GetTreeViewFormsToPrint(TreeViewItem treeViewItem, ref List<Form> tmpForms, bool getAllForms)
    {
        // The four nested loops repeat the same series and print-mark test at each depth, and a
        // parent is added before its children, so the list follows the tree order.
        for (int curItem1 = 0; curItem1 < treeViewItem.Items.Count; curItem1++)
        {
            TreeViewItem anItem1 = treeViewItem.Items[curItem1] as TreeViewItem;
            
            if (anItem1 != null)
            {
                Form tmpForm1 = GetElementObject(GetButton(anItem1)).Form;

                if (ApplicationInfo.FormInfo.GetSerie(tmpForm1.FormNo) == 1)
                {
                    if (getAllForms)
                    {
                        tmpForms.Add(tmpForm1);
                    }
                    else
                    {
                        if (WinSkattMain.Instance.GetPrintForm(tmpForm1.FormNo, tmpForm1.EnclNoInternal))
                        {
                            tmpForms.Add(tmpForm1);
                        }
                    }
                }

                for (int curItem2 = 0; curItem2 < anItem1.Items.Count; curItem2++)
                {
                    TreeViewItem anItem2 = anItem1.Items[curItem2] as TreeViewItem;
                    
                    if (anItem2 != null)
                    {
                        Form tmpForm2 = GetElementObject(GetButton(anItem2)).Form;

                        if (ApplicationInfo.FormInfo.GetSerie(tmpForm2.FormNo) == 1)
                        {
                            if (getAllForms)
                            {
                                tmpForms.Add(tmpForm2);
                            }
                            else
                            {
                                if (WinSkattMain.Instance.GetPrintForm(tmpForm2.FormNo, tmpForm2.EnclNoInternal))
                                {
                                    tmpForms.Add(tmpForm2);
                                }
                            }
                        }

                        for (int curItem3 = 0; curItem3 < anItem2.Items.Count; curItem3++)
                        {
                            TreeViewItem anItem3 = anItem2.Items[curItem3] as TreeViewItem;

                            if (anItem3 != null)
                            {
                                Form tmpForm3 = GetElementObject(GetButton(anItem3)).Form;

                                if (ApplicationInfo.FormInfo.GetSerie(tmpForm3.FormNo) == 1)
                                {
                                    if (getAllForms)
                                    {
                                        tmpForms.Add(tmpForm3);
                                    }
                                    else
                                    {
                                        if (WinSkattMain.Instance.GetPrintForm(tmpForm3.FormNo, tmpForm3.EnclNoInternal))
                                        {
                                            tmpForms.Add(tmpForm3);
                                        }
                                    }
                                }

                                for (int curItem4 = 0; curItem4 < anItem3.Items.Count; curItem4++)
                                {
                                    TreeViewItem anItem4 = anItem3.Items[curItem4] as TreeViewItem;

                                    if (anItem4 != null)
                                    {
                                        Form tmpForm4 = GetElementObject(GetButton(anItem4)).Form;

                                        if (ApplicationInfo.FormInfo.GetSerie(tmpForm4.FormNo) == 1)
                                        {
                                            if (getAllForms)
                                            {
                                                tmpForms.Add(tmpForm4);
                                            }
                                            else
                                            {
                                                if (WinSkattMain.Instance.GetPrintForm(tmpForm4.FormNo, tmpForm4.EnclNoInternal))
                                                {
                                                    tmpForms.Add(tmpForm4);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // This if for adding linked forms to the list only on pages that has the forms added.
        for (int idx = 0; idx < tmpForms.Count; idx++)
        {
            // Scans the whole list, including entries added by an earlier call on the same list.
            // Only the first form numbered 102 or 205 is replaced by its linked form at the same
            // position, because of the break.
            if (tmpForms[idx].FormNo == 102)
            {
                // For 102 the linked form 103 is created with multiple number 1 and goes through
                // both PreProcessForm and PostProcessForm in a temporary worksheet.
                Form linkedForm = WinSkattMain.Instance.CreateForm(103, 1);

                // The temporary worksheet is set up, processed and then passed to CleanTemporary
                // before the list is changed.
                WinSkattFormWorksheet tempWorksheet = WinSkattFormWorksheet.SetupTemporary(new WinSkattFormWorksheet(103000, 1));

                tempWorksheet.PreProcessForm();
                tempWorksheet.PostProcessForm();

                WinSkattFormWorksheet.CleanTemporary(tempWorksheet);
                tmpForms.RemoveAt(idx);
                tmpForms.Insert(idx, linkedForm);
                break;
            }
            else if (tmpForms[idx].FormNo == 205)
            {
                // For 205 the linked form 211 takes the same MultNo as the form it replaces, and
                // its temporary worksheet is built from its first page number and only
                // pre-processed.
                Form linkedForm = WinSkattMain.Instance.CreateForm(211, tmpForms[idx].MultNo);

                WinSkattFormWorksheet tempWorksheet = WinSkattFormWorksheet.SetupTemporary(new WinSkattFormWorksheet(linkedForm.GetFirstPageNo(), linkedForm.MultNo));

                tempWorksheet.PreProcessForm();

                WinSkattFormWorksheet.CleanTemporary(tempWorksheet);
                tmpForms.RemoveAt(idx);
                tmpForms.Insert(idx, linkedForm);
                break;
            }
        }
    }

    /// <summary>
    /// Returns a new list with the first tree's forms first, followed by the second tree's forms in
    /// the FLIK1 layout.
    /// </summary>
    public List<Form> GetFormsToPrint(bool getAllForms)
    {
        List<Form> tmpForms = new List<Form>();

        GetTreeViewFormsToPrint(TreeViewItem_Forms1, ref tmpForms, getAllForms);

        if (BilagehanterareType == Type.FLIK1)
        {
            // The second call appends to the same list, so its substitution scan also sees the
            // first tree's forms.
            GetTreeViewFormsToPrint(TreeViewItem_Forms2, ref tmpForms, getAllForms);
        }

        return tmpForms;
    }

    public void PrintMarkedForms()
    {
        PrintMarkedForms(true);
    }

    /// <summary>
    /// Marked forms are the series-1 forms with a print mark; the parameterless overload prints to
    /// paper.
    /// </summary>
    public void PrintMarkedForms(bool printToPaper)
    {
        List<Form> tmpForms = new List<Form>();

        // false restricts the collection to marked forms.
        bool getAllForms = false;
        tmpForms = this.GetFormsToPrint(getAllForms);
        WinSkattMain.Instance.Print(tmpForms, printToPaper);

        tmpForms.Clear();
    }

    public void PrintAllForms()
    {
        PrintAllForms(true);
    }

    /// <summary>
    /// Same as PrintMarkedForms but takes every series-1 form regardless of print mark.
    /// </summary>
    public void PrintAllForms(bool printToPaper)
    {
        List<Form> tmpForms = new List<Form>();

        bool getAllForms = true;
        tmpForms = this.GetFormsToPrint(getAllForms);
        WinSkattMain.Instance.Print(tmpForms, printToPaper);

        tmpForms.Clear();
    }

    public void PrintSelectedForms()
    {
        PrintSelectedForms(true);
    }

    /// <summary>
    /// Prints exactly the selected elements in selection order, with no series filter, no
    /// print-mark check and no linked-form substitution.
    /// </summary>
    public void PrintSelectedForms(bool printToPaper)
    {
        List<Form> tmpForms = new List<Form>();

        List<TreeViewItem> Elements13 = new List<TreeViewItem>();
        GetSelectedElements(TreeViewItem_Forms1, ref Elements13);
        // TreeViewItem_Forms2 is read here even when the layout is not FLIK1, unlike the other
        // selection reads.
        GetSelectedElements(TreeViewItem_Forms2, ref Elements13);

        // Every selected element is expected to carry an ElementObject with a form.
        for (int i = 0; i < Elements13.Count; i++)
        {
            tmpForms.Add(GetElementObject(GetButton(Elements13[i])).Form);
        }

        WinSkattMain.Instance.Print(tmpForms, printToPaper);

        tmpForms.Clear();
    }

    /// <summary>
    /// Shows the comment node with the trimmed comment text when there is one, and collapses both
    /// the node and its tree otherwise.
    /// </summary>
    public void UpdateCommentTreeView()
    {
        // Trimming first means a comment of only whitespace counts as empty and hides the node.
        if (WinSkattMain.Instance.BasInfo.Comments.Trim().Length != 0)
        {
            Button KommentarButton = GetButton(Kommentar_TreeViewItem.Items[0] as TreeViewItem);
            TextBlock currentTextBlock = (KommentarButton.Content as StackPanel).Children[0] as TextBlock;

            Kommentar_TreeViewItem.Visibility = Visibility.Visible;
            Kommentar_TreeView.Visibility = Visibility.Visible;

            currentTextBlock.Text = WinSkattMain.Instance.BasInfo.Comments.Trim();

            // Text longer than 36 characters gets a fixed width of 242 so it is laid out in that
            // space; shorter text returns to automatic width, which NaN means in WPF.
            if (currentTextBlock.Text.Length > 36)
            {
                currentTextBlock.Width = 242;
            }
            else
            {
                currentTextBlock.Width = Double.NaN;
            }
        }
        else
        {
            // After collapsing, the current canvas is laid out again so the space is given back.
            Kommentar_TreeViewItem.Visibility = Visibility.Collapsed;
            Kommentar_TreeView.Visibility = Visibility.Collapsed;

            WinSkattMain.Instance.GetCurrentCanvas().UpdateLayout();
        }
    }

    /// <summary>
    /// Renumbers the sort value of every element up to four levels below the given item.
    /// </summary>
    public void UpdateText(TreeViewItem treeView)
    {
        for (int i = 0; i < treeView.Items.Count; i++)
        {
            // Direct casts are used, so a child that is not a TreeViewItem throws
            // InvalidCastException instead of being skipped.
            TreeViewItem anItem = (TreeViewItem)treeView.Items[i];

            UpdateElementSortValue(anItem);
            
            for (int j = 0; j < anItem.Items.Count; j++)
            {
                TreeViewItem anItem2 = (TreeViewItem)anItem.Items[j];

                UpdateElementSortValue(anItem2);

                for (int k = 0; k < anItem2.Items.Count; k++)
                {
                    TreeViewItem anItem3 = (TreeViewItem)anItem2.Items[k];

                    UpdateElementSortValue(anItem3);

                    for (int l = 0; l < anItem3.Items.Count; l++)
                    {
                        TreeViewItem anItem4 = (TreeViewItem)anItem3.Items[l];

                        UpdateElementSortValue(anItem4);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds the save data for the message status: each DeklarationStatus entry adds its own save
    /// list as one nested object.
    /// </summary>
    public static List<object> GetAsSaveList()
    {
        List<object> tempList = new List<object>();

        // The opening and closing markers bracket the entries, so an empty status list still saves
        // as the two markers alone.
        tempList.Add("~<~");

        for (int i = 0; i < DeklarationStatus.Count; i++)
        {
            tempList.Add(DeklarationStatus[i].GetAsSaveList());
        }


        tempList.Add("~>~");

        return tempList;
    }

    /// <summary>
    /// Returns the DeklarationElements stored in a message button's Tag.
    /// </summary>
    private static DeklarationElements GetDeklarationElementObject(object element)
    {
        // The check is on the exact type, so a subclass of Button also throws
        // NotSupportedException.
        if (element.GetType() == typeof(Button))
        {
            return (DeklarationElements)((Button)element).Tag;
        }
        else
        {
            throw new System.NotSupportedException();
        }
    }

    public void PopulateDeklarationskontroll()
    {
        // Clear all items
        TreeView4.Items.Clear();
        // Both message trees are emptied first, so every call rebuilds them from scratch.
        TreeView5.Items.Clear();

        // Adds objects i right object.
        if (isInitialized)
        {
            // Only after the first build are the stored status entries matched and reordered; on
            // the first build they are created further down instead.
            SortObjects();
        }        

        for (int i = 0; i < MessageList.Count; i++)
        {
            // Messages with no form are always listed. A form message is listed only if
            // IncludeInFlik accepts its FormNo for the FLIK1 and FLIK2 layouts; any other layout
            // type shows every form message.
            if (MessageList[i].form == null || ((BilagehanterareType != Type.FLIK1 || IncludeInFlik(MessageList[i].form.FormNo)) &&
                (BilagehanterareType != Type.FLIK2 || IncludeInFlik(MessageList[i].form.FormNo))))
            {
                // A message whose type is not one of the three known strings keeps an image with
                // no source.
                Image img = new Image();
                img.Width = 20;
                img.Height = 20;

                if (MessageList[i].type == "Fel")
                {
                    img.Source = this.Default_Image_Error.Source;
                }
                else if (MessageList[i].type == "Varning")
                {
                    img.Source = this.Default_Image_Warning.Source;
                }
                else if (MessageList[i].type == "Tips")
                {
                    img.Source = this.Default_Image_Hint.Source;
                }

                TreeViewItem deklarationsItem = CreateNewFormMessageElement(i, img);

                // Messages tied to a form go to TreeView5 and general messages to TreeView4.
                if (MessageList[i].form != null)
                {
                    TreeView5.Items.Add(deklarationsItem);
                }
                else
                {
                    TreeView4.Items.Add(deklarationsItem);
                }

                // On the first build a status entry is created for each listed message, with its
                // position in MessageList as index, multiple number 0 for general messages, and
                // neither flag set; messages left out by the layout filter get no entry here.
                if (!isInitialized)
                {
                    if (MessageList[i].form == null)
                    {
                        DeklarationStatus.Add(new DeklarationObjects(MessageList[i].message, MessageList[i].description, 
                            MessageList[i].type, false, false, i, MessageList[i].controlToSetFocusOn, 0, 0));
                    }
                    else
                    {
                        DeklarationStatus.Add(new DeklarationObjects(MessageList[i].message, MessageList[i].description, 
                            MessageList[i].type, false, false, i, MessageList[i].controlToSetFocusOn, 
                            MessageList[i].form.FormNo, MessageList[i].form.MultNo));
                    }
                }
            }
        }

        // Hidden state is applied to the new items, then the events are wired, and the canvas
        // layout is refreshed last.
        UpdateDeklarationItems(TreeView4);
        UpdateDeklarationItems(TreeView5);

        CreateEvents();

        Deklaration_Canvas.UpdateLayout();
    }

    /// <summary>
    /// This function sorts the objects (otherwise they are placed as they are created, in the order 
    /// the blanketts are located, not in the order the error was created).
    /// </summary>
    /// 
    public static void SortObjects()
    {
        // The warning manager is reinitialized first, so MessageList is replaced with the freshly
        // built message list before any matching.
        WinSkattWarningManager.WinSkattWarningManager.Instance.ReInitialize();

        MessageList = ((WinSkattWarningManager.WinSkattWarningManager)WinSkattWarningManager.WinSkattWarningManager.Instance).GetFormMessageList;

        // Holds the current message's multiple number; a message without a form compares as 0.
        long multNo = 0;

        bool foundObject = false;
        bool didUpdate = false;

        // For every element in erroor list, se if it exists in the "DeklarationStatus" object
        // if so - change index for that object. if not fins - create new object.

        for (int i = 0; i < MessageList.Count; i++)
        {
            if (MessageList[i].form != null)
            {
                multNo = MessageList[i].form.MultNo;
            }

            for (int j = 0; j < DeklarationStatus.Count; j++)
            {
                // A stored entry matches on description, focus control, multiple number and
                // message text, and takes the message's position as its index; if several entries
                // match, all of them take it.
                if (MessageList[i].description == DeklarationStatus[j].desc && MessageList[i].controlToSetFocusOn == DeklarationStatus[j].control &&
                    multNo == DeklarationStatus[j].multNo && MessageList[i].message == DeklarationStatus[j].message)
                {
                    foundObject = true;
                    DeklarationStatus[j].index = i;
                }
            }

            // Unmatched messages get new entries appended with their position as index and both
            // flags cleared.
            if (!foundObject)
            {
                if (MessageList[i].form == null)
                {
                    DeklarationStatus.Add(new DeklarationObjects(MessageList[i].message, MessageList[i].description,
                        MessageList[i].type, false, false, i, MessageList[i].controlToSetFocusOn, 0, 0));
                }
                else
                {
                    DeklarationStatus.Add(new DeklarationObjects(MessageList[i].message, MessageList[i].description,
                        MessageList[i].type, false, false, i, MessageList[i].controlToSetFocusOn,
                        MessageList[i].form.FormNo, MessageList[i].form.MultNo));
                }
            }

            // Both values are reset for each message, so a general message after a form message
            // does not inherit its multiple number.
            foundObject = false;
            multNo = 0;
        }

        // This sorts the message objects.
        DeklarationStatus.Sort(delegate(DeklarationObjects object1, DeklarationObjects object2)
        {
            // Sorting by index puts the entries in MessageList order; entries for messages that no
            // longer exist keep their old index.
            return object1.index.CompareTo(object2.index);
        });

        // This removes excess object. (if a form is removed, messages will still be in place, 
        // but the new message list created won't have them).
        if (DeklarationStatus.Count > MessageList.Count)
        {
            // Entries are trimmed only when more are stored than there are messages. Example:
            // stored A, B, C with indexes 0, 1, 2 and current messages A, B: matching gives A 0
            // and B 1, C keeps 2, and the sort leaves A, B, C; with 3 against 2, positions 0 and 1
            // match and stay, and C at position 2 is past the message count and is removed.
            for (int i = 0; i < DeklarationStatus.Count; i++)
            {
                // A stored entry within the message count is compared with the message at the same
                // position on description, control and multiple number.
                if (i < MessageList.Count)
                {
                    if (MessageList[i].form != null)
                    {
                        multNo = MessageList[i].form.MultNo;
                    }

                    // Check that values are the same. If they aren't messages are probably removed so we want to reset the index.
                    if (DeklarationStatus[i].desc != MessageList[i].description ||
                        DeklarationStatus[i].control != MessageList[i].controlToSetFocusOn || DeklarationStatus[i].multNo != multNo)
                    {
                        // A mismatch removes the entry and marks that positions have moved.
                        DeklarationStatus.RemoveAt(i);
                        didUpdate = true;
                    }

                    multNo = 0;
                }
                else
                {
                    // Entries past the message count are removed without a comparison.
                    DeklarationStatus.RemoveAt(i);
                }

                // Once a removal has happened, the flag stays set for the rest of the loop, and
                // each later entry is given its current position as its index.
                if (didUpdate)
                {
                    if (i < DeklarationStatus.Count)
                    {
                        DeklarationStatus[i].index = i;
                    }
                }
            }
        }
    }
}
