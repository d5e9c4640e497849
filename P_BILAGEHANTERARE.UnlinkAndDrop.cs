/*
 * Unlinks or deletes a non-main form's tie to its parent form, and finishes a mouse drag in the
 * form tree. RemoveLinkOfForm decides, by asking the user or by fixed rules, whether values should
 * be handled on the parent. It resolves the parent, clears the form's links, and on Yes calls
 * ResetValuesOnParentForm. EndDrag runs on mouse release and moves each dragged item to one of
 * three places: the inserter position, the last valid target item, or the second tree. It relinks
 * forms to match, calling RemoveLinkOfForm for drops into the second tree. It then removes drag
 * visuals, refreshes texts, lines and warnings, and records a FORM_TREE_CHANGE action holding the
 * form lists from before and after, but only if something moved.
 */
using ActiproSoftware.Windows;
using CommonWinSkattFunctions;
using CoreBotManager;
using CoreCommonTypes;
using CoreEventManager;
using CoreFormModel;
using CoreInfo;
using CoreSharedResources;
using CoreSharedResources.Dialogs;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using WinSkatt;
using WinSkattEventManager;
using WinSkattMainClass;

public partial class P_BILAGEHANTERARE : WinSkattGeneralFormWorksheet
{
    /// <summary>
    /// Returns false when the user cancels, or when the sole instance of form 225 is being deleted;
    /// in both cases nothing is changed. Returns true otherwise, including for main forms, which
    /// are left untouched.
    /// </summary>
    public static bool RemoveLinkOfForm(Form form, bool deleteInsteadOfLink)
    {
        if (ApplicationInfo.FormInfo.IsMainForm(form.FormNo) == false)
        {
            bool hasParentForm = true;
            Form parentForm = null;
            bool askToKeepValues = true;
            string question = "";
            if (deleteInsteadOfLink == true)
            {
                // A delete asks the question only when this is the sole instance of the form; with
                // several instances askToKeepValues is set false and the answer is forced to Yes below,
                // so no values are pushed.
                if (WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(form.FormNo) == WinSkattMain.Instance.AnyForm.GetLastMultNoInForm(form.FormNo))
                {
                    // Deleting the only instance of form 225 returns false before any link is
                    // removed.
                    if (form.FormNo != 225)
                        question = "Du håller på att ta bort blankett " + ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName(form.FormNo)) + ". Tänk på att den blankett du tar bort kan innehålla värden som har överförts till andra blanketter. Vill du behålla dessa värden? (Rekommenderas)";
                    else
                        return false;
                }
                else
                {
                    askToKeepValues = false;
                }
            }
            else
            {
                // Unlinking always builds the question and keeps askToKeepValues true, so whether
                // it is asked depends only on the checks below.
                question = "Du håller på att frikoppla blankett " + ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName(form.FormNo)) + ". Tänk på att den blankett du vill frikoppla kan innehålla värden som har överförts till andra blanketter. Vill du behålla dessa värden? (Rekommenderas)";
            }


            // An empty Link string means the form has no parent, unless the rule for forms 540 and
            // 542 below sets one.
            if (form.Link.Length == 0)
            {
                hasParentForm = false;
            }

            // Forms 540 and 542 take instance 1 of form 102 as their parent when it exists,
            // whatever their own Link holds. Otherwise hasParentForm keeps the value derived from
            // Link.
            if (form.FormNo == 540 || form.FormNo == 542)
            {
                if (WinSkattMain.Instance.AnyForm.FormExist(102, 1))
                {
                    hasParentForm = true;
                    parentForm = WinSkattMain.Instance.AnyForm.FormModel.GetForm(102, 1);
                }
            }

            QuickMessage.ReturnValue qm;

            // The question is skipped for form 186, for unlinked forms, when ShowDeleteWarningK4
            // is off, and when askToKeepValues is false; then Yes or No is chosen without asking.
            if (form.FormNo != 186 && hasParentForm != false && WinSkattMain.Instance.ShowDeleteWarningK4 && askToKeepValues != false)
            {
                qm = QuickMessage.Show(question, "Vill du behålla värden från bilagan?", QuickMessage.Type.YesNoCancel, QuickMessage.Image.Question);
            }
            else if (askToKeepValues == false)
            {
                qm = QuickMessage.ReturnValue.Yes; // Behåll - Kör ingen ytterliging push;
            }
            else
            {
                qm = QuickMessage.ReturnValue.No; // Ta bort - Kör push;
            }

            // Cancel returns before any link is touched.
            if (qm == QuickMessage.ReturnValue.Cancel)
            {
                return false;
            }
            else
            {
                if (hasParentForm && form.FormNo != 540 && form.FormNo != 542)
                {
                    // Link is split on '-'. The first part is passed both to GetSerie and as the
                    // last argument; the second part is the enclosure number. For example, "300-2"
                    // becomes GetFormEnclNoInternal(2, GetSerie(300), 300). The lookup happens
                    // before RemoveAllLinks so it reads the link as it stood on entry.
                    string[] link = form.Link.Split('-');

                    parentForm = WinSkattMain.Instance.FormModel.GetFormEnclNoInternal(FormatString.StringToLong(link[1]), ApplicationInfo.FormInfo.GetSerie(FormatString.StringToLong(link[0])), FormatString.StringToLong(link[0]));
                }

                // Forms 540 and 542 keep their links; their parent came from form 102 instead.
                if (form.FormNo != 540 && form.FormNo != 542)
                {
                    form.RemoveAllLinks();
                }

                // Only Yes, with a parent, calls ResetValuesOnParentForm; No stops after the links
                // are removed.
                if (qm == QuickMessage.ReturnValue.Yes)
                {
                    if (hasParentForm)
                    {
                        ResetValuesOnParentForm(form.FormNo, parentForm);
                    }

                }
            }
        }
        return true;
    }

    /// <summary>
    /// Handles three kinds of drop. A visible inserter places items between siblings.
    /// LastValidDraggingElement makes items children of that item. A release inside
    /// TreeViewItem_Forms2 unlinks items into the second tree.
    /// </summary>
    private void EndDrag(object sender, MouseButtonEventArgs e)
    {
        Mouse.SetCursor(Cursors.Arrow);

        // With nothing dragged, only Dragging is cleared, and the method returns before any
        // cleanup or refresh.
        if (DragElements.Count == 0)
        {
            Dragging = false;
            return;
        }
        bool moved = false;
        // Snapshot taken before any move. It becomes the "before" side of the change event, or is
        // cleared when nothing moved.
        List<FormTree_Object> formsBefore = (List<FormTree_Object>)GetCurrentForms();

        if (Dragging && Inserter_Element.Visibility == System.Windows.Visibility.Visible)
        {

            if (CurrentInserterPosition != -1 || CurrentInserterPosition_Level != -1)
            {
                for (int i = DragElements.Count - 1; i > -1; i--)
                {
                    // Items that GetCanBeChild rejects stay where they are and do not set moved.
                    if (GetCanBeChild((TreeViewItem)((StackPanel)DragElements[i].realbutton.Parent).Parent, (TreeViewItem)Inserter_Element.Tag) == true)
                    {
                        MoveElement(CurrentInserterPosition, (TreeViewItem)((StackPanel)DragElements[i].realbutton.Parent).Parent, (TreeViewItem)Inserter_Element.Tag);

                        // If the target's header button is tagged with an ElementObject, the
                        // dragged form is relinked to that form. Otherwise its links are only
                        // removed.
                        if (((TreeViewItem)Inserter_Element.Tag).Header.GetType() == typeof(StackPanel) && ((Button)((StackPanel)((TreeViewItem)Inserter_Element.Tag).Header).Children[0]).Tag.GetType() == typeof(ElementObject))
                        {
                            GetElementObject(GetButton(((StackPanel)DragElements[i].realbutton.Parent).Parent)).Form.RemoveAllLinks();
                            GetElementObject(GetButton(((StackPanel)DragElements[i].realbutton.Parent).Parent)).Form.AddLink(((ElementObject)((Button)((StackPanel)((TreeViewItem)Inserter_Element.Tag).Header).Children[0]).Tag).Form);
                        }
                        else
                        {
                            GetElementObject(GetButton(((StackPanel)DragElements[i].realbutton.Parent).Parent)).Form.RemoveAllLinks();
                        }

                        moved = true;
                    }
                }
            }
        }
        else if (Dragging && DragElements.Count > 0)
        {
            if (LastValidDraggingElement != null)
            {
                for (int i = 0; i < DragElements.Count; i++)
                {
                    if (GetCanBeChild((TreeViewItem)((StackPanel)DragElements[i].realbutton.Parent).Parent, LastValidDraggingElement) == true)
                    {
                        // Each accepted item is moved to index 0 under the target, and its old
                        // links are cleared before the new link is added.
                        MoveElement(0, (TreeViewItem)((StackPanel)DragElements[i].realbutton.Parent).Parent, LastValidDraggingElement);
                        GetElementObject(GetButton(((StackPanel)DragElements[i].realbutton.Parent).Parent)).Form.RemoveAllLinks();

                        if (((Button)((StackPanel)LastValidDraggingElement.Header).Children[0]).Tag.GetType() == typeof(ElementObject))
                        {
                            Form form = ((ElementObject)((Button)((StackPanel)LastValidDraggingElement.Header).Children[0]).Tag).Form;
                            GetElementObject(GetButton(((StackPanel)DragElements[i].realbutton.Parent).Parent)).Form.AddLink(form);

                            // The new parent's form is built as a worksheet at its first page and
                            // MultNo, then run through FarPreProcessForm and SumAll after the
                            // child is linked.
                            WinSkattFormWorksheet worksheet = (WinSkattFormWorksheet)WinSkattMain.Instance.CreateTemplateForm(form.GetFirstPageNo(), form.MultNo);
                            worksheet.FarPreProcessForm();
                            worksheet.SumAll();
                        }
                        moved = true;
                    }
                }
            }
            else
            {
                if (TreeViewItem_Forms2 != null)
                {
                    // Transforms the origin of the second tree item into Canvas coordinates and
                    // tests the last mouse position against its bounds. For example, origin
                    // (10,200) with size 150×300 contains (50,250) but not (10,250), because the
                    // comparisons are strict.
                    GeneralTransform buttonTransform = TreeViewItem_Forms2.TransformToAncestor(Canvas);
                    System.Windows.Point p = buttonTransform.Transform(new System.Windows.Point(0, 0));

                    if (p.X < LastMousePosition2.X && p.X + TreeViewItem_Forms2.ActualWidth > LastMousePosition2.X && p.Y < LastMousePosition2.Y && p.Y + TreeViewItem_Forms2.ActualHeight > LastMousePosition2.Y)
                    {
                        for (int i = 0; i < DragElements.Count; i++)
                        {
                            Form draggedForm = GetElementObject(GetButton(((StackPanel)DragElements[i].realbutton.Parent).Parent)).Form;
                            // Main forms dropped here are skipped and stay in place.
                            if (ApplicationInfo.FormInfo.IsMainForm(draggedForm.FormNo) == false)
                            {
                                (WinSkattMain.Instance.MainWindow as WinSkatt.WinSkattMainWindow).IsKeyboardFocusWithinChanged -= DragWasInterrupted;
                                (WinSkattMain.Instance.MainWindow as WinSkatt.WinSkattMainWindow).PreviewMouseRightButtonDown -= DragWasInterrupted_RightClick;
                                // RemoveLinkOfForm can show a QuickMessage. The main window's
                                // focus and right-click handlers are detached around that call, so
                                // the dialog does not trigger the drag-interrupted handlers, and
                                // they are reattached afterwards.
                                bool unlinked = P_BILAGEHANTERARE.RemoveLinkOfForm(draggedForm, false);
                                // A cancelled or refused unlink leaves the item where it was.
                                if (unlinked == true)
                                {
                                    
                                    MoveElement(0, (TreeViewItem)((StackPanel)DragElements[i].realbutton.Parent).Parent, TreeViewItem_Forms2);
                                    moved = true;
                                }
                                
                                (WinSkattMain.Instance.MainWindow as WinSkatt.WinSkattMainWindow).IsKeyboardFocusWithinChanged += DragWasInterrupted;
                                (WinSkattMain.Instance.MainWindow as WinSkatt.WinSkattMainWindow).PreviewMouseRightButtonDown += DragWasInterrupted_RightClick;
                            }
                        }
                    }
                }
            }
        }

        // Every dragged item, moved or not, has its messages reinitialised and its floating drag
        // visual removed from the Canvas.
        for (int i = 0; i < DragElements.Count; i++)
        {
            InitializeMessages(GetButton(((StackPanel)DragElements[i].realbutton.Parent).Parent));
            Canvas.Children.Remove(DragElements[i].stackPanel);
        }

        UpdateText(TreeViewItem_Forms1);

        if (TreeViewItem_Forms2 != null)
        {
            UpdateText(TreeViewItem_Forms2);
        }

        // The tree-change action is recorded only when at least one item moved. Otherwise the
        // unused snapshot is emptied.
        if (moved == true)
        {
            WinSkattEventManager.WinSkattEventManager.Instance.Add(new CoreEventManager.Action(ActionType.FORM_TREE_CHANGE, new FormTreeChange_Value(formsBefore, ((List<FormTree_Object>)GetCurrentForms()))));
        }
        else
        {
            formsBefore.Clear();
        }
        Dragging = false;
        Inserter_Element.Visibility = System.Windows.Visibility.Hidden;
        // Layout is updated before connections and lines are rebuilt, so they are built against
        // the items' new positions.
        Canvas.UpdateLayout();
        UpdateConnections(TreeViewItem_Forms1);
        UpdateConnections(TreeViewItem_Forms2);
        DestroyLines();
        UpdateLines();
        // Resets drag state so that the next drag starts without a stale target.
        LastValidDraggingElement = null;
        PopulateDeklarationskontroll();
        UpdateWarningsSymbols();
        SortByIndex(TreeViewItem_Forms1);
        SortByIndex(TreeViewItem_Forms2);

        // Cleared last, because every loop above indexes into DragElements.
        DragElements.Clear();
    }
}
