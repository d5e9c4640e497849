/*
 * Lays out form buttons in tree views and lets the user drag one or several of them to a new
 * position. While the mouse moves, UpdateDrag waits until the cursor leaves the pressed button,
 * then places half-transparent copies on Canvas, moves them with the cursor and lets
 * UpdateInserter place Inserter_Element at the nearest allowed gap. Update_Rendering scrolls the
 * view while the cursor is near the top or bottom edge. FormSorter reorders a flat form list by
 * link hierarchy and worksheet index, and DeklarationObjects round-trips entries through key=value
 * save lists. Two subclasses pick FLIK1 or FLIK2 and map their own checkbox numbers onto the show
 * flags.
 */
using CommonWinSkattFunctions;
using CoreFileSerializer;
using CoreFormModel;
using CoreInfo;
using CoreMain;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WinSkattMainClass;
using static WinSkattWarningManager.WinSkattWarningManager;
using ScreenTip = ActiproSoftware.Windows.Controls.Ribbon.Controls.ScreenTip;
#region HelpClasses
public partial class P_BILAGEHANTERARE : CommonWinSkattFunctions.WinSkattGeneralFormWorksheet
{
    
    /// <summary>
    /// Static, so one value is shared by every instance of this worksheet and both subclasses.
    /// </summary>
    public static bool CanDeleteHistory = true;

    #region Enums & Classes

    /// <summary>
    /// Tells the variants apart: P_BILAGEHANTERARE_1 sets FLIK1 and P_BILAGEHANTERARE_2 sets FLIK2
    /// in PreProcessForm, before calling the base.
    /// </summary>
    public enum Type
    {
        FLIK1,
        FLIK2
    }

    /// <summary>
    /// INVALID is the first member, so it is the default value of an unset field of this type.
    /// </summary>
    public enum SortMethod
    {
        INVALID,
        OWN,
        NAME,
        NUMBER,
    }

    /// <summary>
    /// One floating copy of a dragged button. stackPanel is what gets positioned on Canvas and
    /// button is the inert copy inside it. realbutton is the tree button it was copied from. offset
    /// is its distance from CurrentDragButton, so a multi-selection keeps its layout while moving.
    /// </summary>
    private class DragElement
    {
        public StackPanel stackPanel = null;
        public Button button = null;
        public Point offset = new Point();
        public Button realbutton = null;
    }

    /// <summary>
    /// Carried in a form button's Tag. A drag copy gets a fresh instance that holds only the same
    /// Form.
    /// </summary>
    private class ElementObject
    {
        public String Name;
        public Int64 SortNumber;
        public Int64 OwnSortNumber;
        public Int64 Number;
        public bool Mark_Print;
        public String Type;
        public Form Form;
        public bool Is_Selected;
    }

    #endregion

    #region Members

    //Previous Worksheetappearance.
    public static MainCore.WorksheetAppearanceEnum oldWorksheetAppearance = MainCore.WorksheetAppearanceEnum.CENTER;

    /// <summary>
    /// Static and checked by TreeViewLayoutUpdated, so lines are rebuilt only after this has been
    /// set to true.
    /// </summary>
    public static bool initialized = false;
    public static double startupVerticalOffset = 0;

    private static List<WinSkattWarningManager.WinSkattWarningManager.FormMessage> MessageList = new List<WinSkattWarningManager.WinSkattWarningManager.FormMessage>();

    /// <summary>
    /// Static, so every instance reads and writes the same list of entries.
    /// </summary>
    public static List<DeklarationObjects> DeklarationStatus = new List<DeklarationObjects>();

    #endregion

    /// <summary>
    /// Expects a Button whose logical parent is a TreeViewItem. Any other sender ends in a
    /// NullReferenceException.
    /// </summary>
    private void ToggleExpanded(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        var tvi = (sender as Button).Parent as TreeViewItem;
        tvi.IsExpanded = !tvi.IsExpanded;
    }

    /// <summary>
    /// Hands the wheel event to the MainScreen_Scroller handler, so wheel input over the tree view
    /// is treated like wheel input on the screen.
    /// </summary>
    private void TreeView_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
    {
        MainScreen_Scroller_PreviewMouseWheel(sender, e);
    }
    
    /// <summary>
    /// Mouse-move handler. It records the cursor twice: against MainScreen_TabControl, where
    /// Update_Rendering uses it for edge scrolling, and against Canvas.
    /// </summary>
    public void UpdateDrag(object sender, MouseEventArgs e)
    {
        LastMousePosition = e.GetPosition(MainScreen_TabControl);
        LastMousePosition2 = e.GetPosition(Canvas);

        // Outside a drag the timestamp is kept current, so the first rendering tick after a drag
        // starts measures a short interval and does not jump the scroll.
        if (!Dragging)
        {
            deltaTimeHelper = DateTime.Now;
            return;
        }

        // No copies exist yet. The drag only really starts once the cursor leaves the bounds of
        // CurrentDragButton, so small movement inside the pressed button never creates copies.
        if (DragElements.Count == 0)
        {
            Point position = e.GetPosition(Canvas);

            GeneralTransform gt = CurrentDragButton.TransformToAncestor(Canvas);

            Point topLeft = gt.Transform(new Point(0, 0));

            if (topLeft.X > position.X ||
                topLeft.X + CurrentDragButton.ActualWidth < position.X ||
                topLeft.Y > position.Y ||
                topLeft.Y + CurrentDragButton.ActualHeight < position.Y)
            {
                SetupDragElements(sender, e);
            }
        }
        else
        {
            // Each copy is placed at cursor plus StartDragMousePosition plus its own offset, so
            // the whole group moves rigidly with the grabbed button.
            for (int i = 0; i < DragElements.Count; i++)
            {
                Canvas.SetLeft(DragElements[i].stackPanel, e.GetPosition(Canvas).X + StartDragMousePosition.X + DragElements[i].offset.X);
                Canvas.SetTop(DragElements[i].stackPanel, e.GetPosition(Canvas).Y + StartDragMousePosition.Y + DragElements[i].offset.Y);
            }

            // When dropping to sort is not allowed, the copies still follow the cursor but the
            // inserter is left unchanged.
            if (!CanDropToSort)
                return;

            UpdateInserter(sender, e);
        }

        // SetupDragElements may have just filled DragElements on this same move, so the cursor is
        // updated on the very first drag move too.
        if (Dragging && DragElements.Count > 0)
        {
            Point p = e.GetPosition(Canvas);
            UpdateDragCursor(p);
        }
    }

    /// <summary>
    /// Searches both top-level tree items for the gap closest to the cursor.
    /// GetNearestInserterSpace fills bestPoint, CurrentInserterPosition and its level, and sets
    /// Inserter_Element.Tag to the TreeViewItem that owns the gap.
    /// </summary>
    private void UpdateInserter(object sender, MouseEventArgs e)
    {
        double bestDist = 9999999;
        Point bestPoint = new Point(0, 0);

        // -1 stays in place when neither search accepts any gap.
        CurrentInserterPosition = -1;
        CurrentInserterPosition_Level = -1;
        GetNearestInserterSpace(TreeViewItem_Forms1, ref bestDist, e.GetPosition(Canvas), ref bestPoint, ref CurrentInserterPosition, ref CurrentInserterPosition_Level, 0);
        GetNearestInserterSpace(TreeViewItem_Forms2, ref bestDist, e.GetPosition(Canvas), ref bestPoint, ref CurrentInserterPosition, ref CurrentInserterPosition_Level, 0);

        // A bestPoint still at (0,0) means no gap was accepted, and the inserter is hidden below.
        if (bestPoint.X != 0 || bestPoint.Y != 0)
        {
            // A gap below the visible height of Canvas is not shown.
            if (bestPoint.Y > Canvas.ActualHeight)
            {
                Inserter_Element.Visibility = System.Windows.Visibility.Hidden;

                return;
            }

            Canvas.SetLeft(Inserter_Element, bestPoint.X);
            Canvas.SetTop(Inserter_Element, bestPoint.Y);

            // If any single dragged item may not become a child of the target parent, the inserter
            // is hidden for the whole group.
            for (int i = 0; i < DragElements.Count; i++)
            {
                if (!GetCanBeChild((TreeViewItem)((DragElements[i].realbutton.Parent as StackPanel).Parent), (TreeViewItem)Inserter_Element.Tag))
                {
                    Inserter_Element.Visibility = System.Windows.Visibility.Hidden;
                    return;
                }
            }

            Inserter_Element.Visibility = System.Windows.Visibility.Visible;
            return;
        }

        Inserter_Element.Visibility = System.Windows.Visibility.Hidden;
    }

    /// <summary>
    /// Walks parent's items, recursing first into expanded items that have children, and measures
    /// the vertical distance from the cursor to each button's top-left on Canvas. A gap is taken
    /// when three things hold: it is closer than the best so far, the horizontal distance is under
    /// the button width, and the vertical distance is under resizeYOffset. The caller starts
    /// bestDist at 9999999, so the first gap that passes the width and offset checks always wins at
    /// first.
    /// </summary>
    private void GetNearestInserterSpace(TreeViewItem parent, ref double currentNearestLength, Point cursorPoint, ref Point bestPoint, ref int currentInserterPosition, ref int currentInserterPosition_Level, int currentLevel)
    {

        if (parent == null)
            return;

        // Indices of slots that follow a dragged button. These slots are not offered as gaps.
        List<int> inserterRowsToSkip = new List<int>();


        for (int i = 0; i < parent.Items.Count; i++)
        {
            Button b_Item = GetButton(parent.Items[i]);
            TreeViewItem t_Item = (TreeViewItem)parent.Items[i];

            if (t_Item.Items.Count > 0 && t_Item.IsExpanded)
            {
                GetNearestInserterSpace(t_Item, ref currentNearestLength, cursorPoint, ref bestPoint, ref currentInserterPosition, ref currentInserterPosition_Level, currentLevel);
            }

            bool alreadyUsed = inserterRowsToSkip.Contains(i);
            bool isInDragElements = GetButtonIsInDragElementsList(b_Item);

            if (!isInDragElements && !alreadyUsed)
            {
                GeneralTransform gt = b_Item.TransformToAncestor(Canvas);
                Point topLeftAlwaysVisible = gt.Transform(new Point(0, 0));

                double currentLength = Math.Abs(topLeftAlwaysVisible.Y - cursorPoint.Y);

                // Position i means inserting before item i of parent.
                if (currentLength < currentNearestLength &&
                    Math.Abs(topLeftAlwaysVisible.X - cursorPoint.X) < b_Item.ActualWidth &&
                    currentLength < resizeYOffset)
                {
                    bestPoint = topLeftAlwaysVisible;
                    currentNearestLength = currentLength;
                    currentInserterPosition = i;
                    currentInserterPosition_Level = currentLevel;
                    Inserter_Element.Tag = parent;
                }
                else
                {
                    // The match failed only on distance, and the current target is a nested
                    // TreeViewItem rather than one of the three top-level items. A gap in this
                    // list then still replaces the best if it passes the width and offset checks,
                    // even when it is farther away.
                    if (Inserter_Element.Tag != null && Inserter_Element.Tag.GetType() == typeof(TreeViewItem) && (TreeViewItem)Inserter_Element.Tag != TreeViewItem_Forms1 &&
                        Math.Abs(topLeftAlwaysVisible.X - cursorPoint.X) < b_Item.ActualWidth &&
                        currentLength < resizeYOffset &&
                        (TreeViewItem)Inserter_Element.Tag != TreeViewItem_Forms2 &&
                        (TreeViewItem)Inserter_Element.Tag != TreeViewItem_Forms3)
                    {
                        bestPoint = topLeftAlwaysVisible;
                        currentNearestLength = currentLength;
                        currentInserterPosition = i;
                        currentInserterPosition_Level = currentLevel;
                        Inserter_Element.Tag = parent;
                    }
                }
            }
            else
            {
                // Only a dragged button marks the slot after it. Example: with items 2 and 3
                // dragged, i=2 marks 3 and i=3 marks 4. Item 4 is skipped but is not dragged, so
                // slot 5 stays available.
                if (isInDragElements || !alreadyUsed)
                {
                    inserterRowsToSkip.Add(i + 1);
                }
            }
        }

        // The extra slot after the last item. It is only considered when parent has more than one
        // item.
        if (parent.Items.Count > 1)
        {
            Button b_Item = GetButton(parent.Items[parent.Items.Count - 1]);
            TreeViewItem t_Item = (TreeViewItem)parent.Items[parent.Items.Count - 1];

            if (!inserterRowsToSkip.Contains(parent.Items.Count))
            {
                GeneralTransform gt;
                Point topLeftAlwaysVisible;
                // If the last in the list have children further down in the hierarchy we have to calculate from the last child.
                if (t_Item.Items.Count > 0 && t_Item.IsExpanded)
                {
                    // GetLastElementOfParent is expected to find a descendant here. The gap is
                    // measured from that element, so it sits below the last visible row of the
                    // subtree.
                    TreeViewItem lastChild = null;
                    GetLastElementOfParent(t_Item, ref lastChild);
                    gt = lastChild.TransformToAncestor(Canvas);
                    topLeftAlwaysVisible = gt.Transform(new Point(0, 0));
                }
                else
                {
                    gt = b_Item.TransformToAncestor(Canvas);
                    topLeftAlwaysVisible = gt.Transform(new Point(0, 0));
                }

                Point newP = topLeftAlwaysVisible;
                // Moves one row down, to just below the last element.
                newP.Y += YBetweenTwoFormElements1;

                double currentLength = Math.Abs(newP.Y - cursorPoint.Y);

                if (currentLength < currentNearestLength &&
                    Math.Abs(newP.X - cursorPoint.X) < b_Item.ActualWidth &&
                    currentLength < resizeYOffset)
                {
                    bestPoint = newP;
                    currentNearestLength = currentLength;
                    // Items.Count as the position means appending at the end of parent.
                    currentInserterPosition = parent.Items.Count;
                    currentInserterPosition_Level = currentLevel;
                    Inserter_Element.Tag = parent;
                }
            }
        }

        inserterRowsToSkip.Clear();
    }

    /// <summary>
    /// Compares by reference against the real tree buttons, not against the floating copies.
    /// </summary>
    private bool GetButtonIsInDragElementsList(Button button)
    {
        for (int i = 0; i < DragElements.Count; i++)
        {
            if (button == DragElements[i].realbutton)
                return true;
        }

        return false;
    }

    /// <summary>
    /// If the grabbed button's tree item is selected, every selected item in both trees gets a
    /// copy, the grabbed one included. Otherwise only the grabbed button gets one. UpdateLayout
    /// then measures and arranges the new copies at once.
    /// </summary>
    private void SetupDragElements(object sender, MouseEventArgs e)
    {
        if (GetElementIsSelected((TreeViewItem)((CurrentDragButton.Parent as StackPanel).Parent)))
        {
            List<TreeViewItem> selectedElements = new List<TreeViewItem>();

            GetSelectedElements(TreeViewItem_Forms1, ref selectedElements);
            GetSelectedElements(TreeViewItem_Forms2, ref selectedElements);

            for (int i = 0; i < selectedElements.Count; i++)
            {
                CreateNewDragElement(GetButton(selectedElements[i]), e);
            }

            selectedElements.Clear();
        }
        else
        {
            CreateNewDragElement(CurrentDragButton, e);
        }

        Canvas.UpdateLayout();
    }

    /// <summary>
    /// Builds a visual copy instead of moving the real button. Layout values come from
    /// TreeViewItem_DefaultElement's header and from templateButton. Requirements on
    /// templateButton: its Content must be a StackPanel whose first child is a TextBlock, and its
    /// Tag must be an ElementObject. Only that first TextBlock is copied into the new button.
    /// </summary>
    private void CreateNewDragElement(Button templateButton, MouseEventArgs e)
    {
        DragElement dragElement = new DragElement();
        dragElement.stackPanel = new StackPanel();
        StackPanel s = dragElement.stackPanel;
        s.Children.Add(new Button());
        s.Orientation = ((StackPanel)TreeViewItem_DefaultElement.Header).Orientation;
        s.HorizontalAlignment = ((StackPanel)TreeViewItem_DefaultElement.Header).HorizontalAlignment;
        s.Height = ((StackPanel)TreeViewItem_DefaultElement.Header).Height;
        s.Width = ((StackPanel)TreeViewItem_DefaultElement.Header).Width;

        dragElement.realbutton = templateButton;
        dragElement.button = s.Children[0] as Button;
        dragElement.button.Template = templateButton.Template;
        dragElement.button.Focusable = false;
        dragElement.button.Tag = new ElementObject();
        dragElement.button.Height = templateButton.Height;
        dragElement.button.Width = templateButton.Width;
        (dragElement.button.Tag as ElementObject).Form = (templateButton.Tag as ElementObject).Form;
        dragElement.button.Content = new StackPanel();
        (dragElement.button.Content as StackPanel).Background = (templateButton.Content as StackPanel).Background;
        (dragElement.button.Content as StackPanel).Orientation = (templateButton.Content as StackPanel).Orientation;
        (dragElement.button.Content as StackPanel).Height = (templateButton.Content as StackPanel).Height;
        (dragElement.button.Content as StackPanel).Width = (templateButton.Content as StackPanel).Width;
        (dragElement.button.Content as StackPanel).HorizontalAlignment = (templateButton.Content as StackPanel).HorizontalAlignment;

        TextBlock t = (templateButton.Content as StackPanel).Children[0] as TextBlock;
        TextBlock newTb = new TextBlock();

        newTb.Text = t.Text;
        newTb.HorizontalAlignment = t.HorizontalAlignment;
        newTb.VerticalAlignment = t.VerticalAlignment;
        newTb.Margin = t.Margin;
        (dragElement.button.Content as StackPanel).Children.Add(newTb);

        // With hit testing off, the copy under the cursor does not take the mouse events, so they
        // reach the elements below it.
        dragElement.button.IsHitTestVisible = false;

        InitializeMessages(dragElement.button);

        // The panel holds only the copied Button at this point, so that button is the one set to
        // opacity 0.5.
        for (int i = 0; i < dragElement.stackPanel.Children.Count; i++)
        {
            object child = dragElement.stackPanel.Children[i];

            if (child.GetType() == typeof(Button))
                ((Button)child).Opacity = 0.5;
            else if (child.GetType() == typeof(Image))
                ((Image)child).Opacity = 0.5;
        }

        Canvas.Children.Add(dragElement.stackPanel);

        // offset is the template's top-left minus the grabbed button's top-left. Example: grabbed
        // at (10,200) and another selected item at (10,240) gives offset (0,40), so the second
        // copy trails 40 below the first.
        GeneralTransform gt2 = CurrentDragButton.TransformToAncestor(this.Canvas);
        Point topLeftAlwaysVisible2 = gt2.Transform(new Point(0, 0));

        GeneralTransform gt = templateButton.TransformToAncestor(this.Canvas);
        Point topLeftAlwaysVisible = gt.Transform(new Point(0, 0));

        dragElement.offset = new Point(topLeftAlwaysVisible.X - topLeftAlwaysVisible2.X,
                                       topLeftAlwaysVisible.Y - topLeftAlwaysVisible2.Y);

        // Same placement formula as in UpdateDrag, so the copy does not jump on the next move.
        Canvas.SetLeft(dragElement.stackPanel, e.GetPosition(Canvas).X + StartDragMousePosition.X + dragElement.offset.X);
        Canvas.SetTop(dragElement.stackPanel, e.GetPosition(Canvas).Y + StartDragMousePosition.Y + dragElement.offset.Y);

        DragElements.Add(dragElement);
    }

    /// <summary>
    /// Scrolls MainScreen_Scroller while copies are being dragged, at a speed that scales with
    /// elapsed time and with how deep the cursor sits in an edge band. A position of (-1,-1) counts
    /// as no position.
    /// </summary>
    private void Update_Rendering(object sender, EventArgs e)
    {
        if ((LastMousePosition.X == -1 && LastMousePosition.Y == -1) || DragElements.Count == 0)
        {
            deltaTimeHelper = DateTime.Now;
            return;
        }

        DateTime now = DateTime.Now;
        double deltaTime = (now - deltaTimeHelper).TotalSeconds;

        double position = LastMousePosition.Y;

        double distFromTop = position;
        // Top band. If scrollInterpolationPixels were 50 and the cursor Y were 10, the factor is 1
        // - 10/50 = 0.8. At Y=0 it scrolls at full scrollSpeed, and from Y=50 on it does not
        // scroll up at all.
        if (distFromTop < scrollInterpolationPixels)
        {
            distFromTop = 1 - (distFromTop / scrollInterpolationPixels);
            MainScreen_Scroller.ScrollToVerticalOffset(MainScreen_Scroller.VerticalOffset - scrollSpeed * deltaTime * distFromTop);
        }

        // Bottom band, measured against MainScreen_TabControl's height. With a height of 600, a
        // band of 50 and Y=590, the factor is (640-600)/50 = 0.8. A cursor below the bottom edge
        // gives a factor above 1.
        double distFromBottom = LastMousePosition.Y + scrollInterpolationPixels;
        if (distFromBottom > MainScreen_TabControl.ActualHeight)
        {
            distFromBottom = (distFromBottom - MainScreen_TabControl.ActualHeight) / scrollInterpolationPixels;
            MainScreen_Scroller.ScrollToVerticalOffset(MainScreen_Scroller.VerticalOffset + scrollSpeed * deltaTime * distFromBottom);
        }

        // The stamp only moves when time has passed, so a zero interval keeps counting from the
        // older stamp.
        if (deltaTime != 0)
        {
            deltaTimeHelper = now;
        }
    }

    /// <summary>
    /// The Image's ToolTip must be a ScreenTip. StaysOpen keeps the tip open until MouseLeave
    /// closes it.
    /// </summary>
    private void WarningTip_MouseEnter(object sender, MouseEventArgs e)
    {
        Image b = sender as Image;
        ((ScreenTip)b.ToolTip).IsOpen = true;
        ((ScreenTip)b.ToolTip).StaysOpen = true;
    }

    private void WarningTip_MouseLeave(object sender, MouseEventArgs e)
    {
        Image b = sender as Image;
        ((ScreenTip)b.ToolTip).IsOpen = false;
    }

    /// <summary>
    /// The Image's Tag holds the FormMessage, which names the control to focus and the form
    /// instance whose MultNo is passed on.
    /// </summary>
    private void WarningTip_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        FormMessage mess = (sender as Image).Tag as FormMessage;

        WinSkattMain.Instance.ShowControl(mess.controlToSetFocusOn, mess.form.MultNo);
    }

    /// <summary>
    /// Lines are rebuilt at most once per request: NeedLineUpdate is cleared afterwards, so later
    /// layout passes skip the work.
    /// </summary>
    public void TreeViewLayoutUpdated(object sender, EventArgs e)
    {
        if (initialized && this.NeedLineUpdate)
        {
            DestroyLines();
            UpdateLines();
            this.NeedLineUpdate = false;
        }
    }

    /// <summary>
    /// Reorders a list of forms in place. Forms for which IncludeInFormManager is false do not
    /// appear in the reordered list.
    /// </summary>
    public class FormSorter
    {

        /// <summary>
        /// CheckLinkedForms splits the forms into two groups. Each group folds linked forms under
        /// their parents and is sorted level by level by worksheet index, then MultNo. The groups
        /// are flattened depth-first, the first group ahead of the second. Last, a form with FormNo
        /// 1, if present, is moved to the front.
        /// </summary>
        public static void SortFormsByFormManagerOrder(List<Form> forms)
        {
            List<AdvancedForm> includedInFormManager = new List<AdvancedForm>();
            List<AdvancedForm> notIncludedInFormManager = new List<AdvancedForm>();
            List<Form> notSortedList = new List<Form>();

            for (int i = 0; i < forms.Count; i++)
            {
                Form form = forms[i];
                if (!IncludeInFormManager(form.FormNo))
                {
                    notSortedList.Add(form);
                    continue;
                }

                if (CheckLinkedForms(form))
                {
                    includedInFormManager.Add(new AdvancedForm(form));
                }
                else
                {
                    notIncludedInFormManager.Add(new AdvancedForm(form));
                }

            }

            UpdateConnections(includedInFormManager);
            UpdateConnections(notIncludedInFormManager);

            SortByIndex(includedInFormManager);
            SortByIndex(notIncludedInFormManager);

            forms.Clear();

            GetForms(includedInFormManager, ref forms);
            GetForms(notIncludedInFormManager, ref forms);


            // Only the first form with FormNo 1 is moved.
            Form f1 = null;

            for (int i = 0; i < forms.Count; i++)
            {
                if (forms[i].FormNo == 1)
                {
                    f1 = forms[i];
                    break;
                }
            }

            if (f1 != null)
            {
                forms.Remove(f1);
                forms.Insert(0, f1);
            }

            includedInFormManager.Clear();
            notIncludedInFormManager.Clear();
        }

        /// <summary>
        /// Tree node pairing a form with the forms linked under it.
        /// </summary>
        class AdvancedForm
        {
            public Form form;
            public List<AdvancedForm> children = new List<AdvancedForm>();

            public AdvancedForm(Form _form)
            {
                form = _form;
            }
        }

        /// <summary>
        /// A form whose Link matches another form in the same list, searched through children too,
        /// is removed from the top level and put at the front of that form's children. The i--
        /// keeps the loop on the element that slides into the freed index. A link to a form in the
        /// other group, or to no form, leaves the form at top level.
        /// </summary>
        private static void UpdateConnections(List<AdvancedForm> forms)
        {
            for (int i = 0; i < forms.Count; i++)
            {
                AdvancedForm childform = forms[i];
                Form form = childform.form;

                if (form.Link.Length != 0)
                {
                    AdvancedForm parentform = FindFormByLink(form.Link, forms);

                    if (parentform != null)
                    {
                        forms.RemoveAt(i--);
                        parentform.children.Insert(0, childform);
                    }
                }
            }
        }

        private static AdvancedForm FindFormByLink(string link, List<AdvancedForm> forms)
        {
            // A link has the form "form-enclosure". For example, "12-3" matches the form with
            // FormNo 12 and EnclNoInternal 3. A link without a dash, or with non-numeric parts,
            // throws here.
            string[] split = link.Split('-');

            long formNo = long.Parse(split[0], CultureInfo.InvariantCulture);
            // The loop below searches depth-first: each form is checked before its children, and
            // the first match is returned.
            long encl = long.Parse(split[1]);

            for (int i = 0; i < forms.Count; i++)
            {
                AdvancedForm currentForm = forms[i];
                Form form = currentForm.form;

                if (form.EnclNoInternal == encl && form.FormNo == formNo)
                {
                    return currentForm;
                }

                AdvancedForm searchParent = FindFormByLink(link, forms[i].children);

                if (searchParent != null)
                {
                    return searchParent;
                }
            }

            return null;
        }

        /// <summary>
        /// Compares by worksheet index and breaks ties by MultNo, then sorts every child list the
        /// same way. List.Sort is not stable, so forms equal on both keys can change order.
        /// </summary>
        private static void SortByIndex(List<AdvancedForm> forms)
        {
            forms.Sort((obj0, obj1) =>
            {
                int index0 = ApplicationInfo.FormInfo.GetWorksheetIndex(obj0.form.FormNo);
                int index1 = ApplicationInfo.FormInfo.GetWorksheetIndex(obj1.form.FormNo);

                long mult1 = obj0.form.MultNo;
                long mult2 = obj1.form.MultNo;

                if (index0 != index1)
                    return index0.CompareTo(index1);
                else
                    return mult1.CompareTo(mult2);
            });

            for (int i = 0; i < forms.Count; i++)
            {
                SortByIndex(forms[i].children);
            }
        }

        /// <summary>
        /// Pre-order walk: each form is added before its children, so a parent always comes ahead
        /// of the forms linked to it.
        /// </summary>
        private static void GetForms(List<AdvancedForm> forms, ref List<Form> formList)
        {
            for (int i = 0; i < forms.Count; i++)
            {
                formList.Add(forms[i].form);

                GetForms(forms[i].children, ref formList);
            }
        }
    }

    /// <summary>
    /// Looks up mainTabCtrl in the main window and returns the content of its first tab. The result
    /// is null when that content is not a TabControl.
    /// </summary>
    public static TabControl GetSubTabCtrl
    {
        get
        {
            TabControl mainTabCtrl = ((FrameworkElement)WinSkattMain.Instance.MainWindow).FindName("mainTabCtrl") as TabControl;
            TabItem firstTab = mainTabCtrl.Items[0] as TabItem;
            return firstTab.Content as TabControl;
        }
    }

    public static bool isInitialized = false;
    
    private class DeklarationElements
    {
        public long multNo;
        public long focusControlNo;
        public string type;
        public int index;
        public bool hidden;
    }

    /// <summary>
    /// GetAsSaveList writes one block delimited by "~&lt;~" and "~&gt;~" with one key=value line
    /// per field, and FromSaveList reads the same keys back.
    /// </summary>
    public class DeklarationObjects
    {
        public string message;
        public string desc;
        public string type;
        public bool isExpanded;
        public bool isHidden;
        public int index;
        public long control;
        public long formNo;
        public long multNo;

        public DeklarationObjects()
        {
        }

        /// <summary>
        /// Only keys found in saveList overwrite fields. Missing keys leave the current values, so
        /// on a default-constructed object they stay null, false or 0. Non-numeric text for the
        /// numeric keys makes Parse throw a FormatException.
        /// </summary>
        public void FromSaveList(List<object> saveList)
        {
            string str = "";

            // message and desc pass through FixNewlineSigns on both read and write.
            str = BasInfo.GetValueByName("_message", saveList);
            if (str != null)
            {
                message = FileSerializer.Constants.FixNewlineSigns(str);
            }

            str = BasInfo.GetValueByName("_desc", saveList);
            if (str != null)
            {
                desc = FileSerializer.Constants.FixNewlineSigns(str);
            }

            str = BasInfo.GetValueByName("_type", saveList);
            if (str != null)
            {
                type = str;
            }

            str = BasInfo.GetValueByName("_isExpanded", saveList);
            if (str != null)
            {
                isExpanded = FileSerializer.Constants.StringToBool(str);
            }

            str = BasInfo.GetValueByName("_isHidden", saveList);
            if (str != null)
            {
                isHidden = FileSerializer.Constants.StringToBool(str);
            }

            str = BasInfo.GetValueByName("_index", saveList);
            if (str != null)
            {
                index = int.Parse(str);
            }

            str = BasInfo.GetValueByName("_control", saveList);
            if (str != null)
            {
                control = long.Parse(str);
            }

            str = BasInfo.GetValueByName("_formNo", saveList);
            if (str != null)
            {
                formNo = long.Parse(str);
            }

            str = BasInfo.GetValueByName("_multNo", saveList);
            if (str != null)
            {
                multNo = long.Parse(str);
            }
        }

        public List<object> GetAsSaveList()
        {
            return new List<object>()
            {
                "~<~",
                "_message=" + FileSerializer.Constants.FixNewlineSigns(message),
                "_desc=" + FileSerializer.Constants.FixNewlineSigns(desc),
                "_type=" + type,
                "_isExpanded=" + FileSerializer.Constants.BoolToString(isExpanded),
                "_isHidden=" + FileSerializer.Constants.BoolToString(isHidden),
                "_index=" + index.ToString(),
                "_control=" + control.ToString(),
                "_formNo=" + formNo.ToString(),
                "_multNo=" + multNo.ToString(),
                "~>~",
            };
        }

        public DeklarationObjects(string message, string desc, string type, bool isExpanded, bool isHidden, int index, long control, long formNo, long multNo)
        {
            this.message = message;
            this.desc = desc;
            this.type = type;
            this.isExpanded = isExpanded;
            this.isHidden = isHidden;
            this.index = index;
            this.control = control;
            this.formNo = formNo;
            this.multNo = multNo;
        }
    }
}
#endregion

namespace Forms
{
    public class P_BILAGEHANTERARE_1 : P_BILAGEHANTERARE
    {
        public P_BILAGEHANTERARE_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        /// <summary>
        /// Reads checkboxes 1000001 to 1000004 into the show flags before base.PreProcessForm, so
        /// the base work already sees them.
        /// </summary>
        public override int PreProcessForm()
        {
            BilagehanterareType = Type.FLIK1;
            if (this.IsXSet(1000001))
            {
                ShowErrors = true;
            }
            else
            {
                ShowErrors = false;
            }

            if (this.IsXSet(1000002))
            {
                ShowWarnings = true;
            }
            else
            {
                ShowWarnings = false;
            }

            if (this.IsXSet(1000003))
            {
                ShowTips = true;
            }
            else
            {
                ShowTips = false;
            }
          
            if (this.IsXSet(1000004))
            {
                ShowHidden = true;
            }
            else
            {
                ShowHidden = false;
            }

            base.PreProcessForm();
            return 0;
        }

        /// <summary>
        /// Detaches TreeViewLayoutUpdated from TreeView2 and TreeView3 after the base cleanup.
        /// Removing a handler that is not attached does nothing.
        /// </summary>
        public override int PostProcessForm()
        {
            base.PostProcessForm();
            TreeView2.LayoutUpdated -= new EventHandler(TreeViewLayoutUpdated);
            TreeView3.LayoutUpdated -= new EventHandler(TreeViewLayoutUpdated);
            return 0;
        }

        /// <summary>
        /// Only the four checkbox numbers change a flag. For every controlNo, both declaration
        /// trees and the canvas are rebuilt afterwards.
        /// </summary>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            switch (controlNo)
            {
                case 1000001:
                    { CheckBox c = GetCheckBox(controlNo); ShowErrors = c.IsChecked; } break;
                case 1000002:
                    { CheckBox c = GetCheckBox(controlNo); ShowWarnings = c.IsChecked; } break;
                case 1000003:
                    { CheckBox c = GetCheckBox(controlNo); ShowTips = c.IsChecked; } break;
                case 1000004:
                    { CheckBox c = GetCheckBox(controlNo); ShowHidden = c.IsChecked; } break;
            }

            UpdateDeklarationItems(TreeView4);
            UpdateDeklarationItems(TreeView5);
            UpdateDeklarationCanvas();
            return 0;
        }
    }

    public class P_BILAGEHANTERARE_2 : P_BILAGEHANTERARE
    {
        public P_BILAGEHANTERARE_2(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        /// <summary>
        /// Same as in P_BILAGEHANTERARE_1 but with checkboxes 1005001 to 1005004. It also collapses
        /// DekGrid, which must exist under Canvas, or the next line throws.
        /// </summary>
        public override int PreProcessForm()
        {
            BilagehanterareType = Type.FLIK2;

            if (this.IsXSet(1005001))
            {
                ShowErrors = true;
            }
            else
            {
                ShowErrors = false;
            }

            if (this.IsXSet(1005002))
            {
                ShowWarnings = true;
            }
            else
            {
                ShowWarnings = false;
            }

            if (this.IsXSet(1005003))
            {
                ShowTips = true;
            }
            else
            {
                ShowTips = false;
            }

            if (this.IsXSet(1005004))
            {
                ShowHidden = true;
            }
            else
            {
                ShowHidden = false;
            }

            Grid g = Canvas.FindName("DekGrid") as Grid;
            g.Visibility = System.Windows.Visibility.Collapsed;

            base.PreProcessForm();
            return 0;
        }

        public override int PostProcessForm()
        {
            base.PostProcessForm();
            return 0;
        }

        /// <summary>
        /// Like P_BILAGEHANTERARE_1: one of four checkboxes may set a flag, and the declaration
        /// views are refreshed for every controlNo.
        /// </summary>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            switch (controlNo)
            {
                case 1005001:
                    {  CheckBox c = GetCheckBox(controlNo);ShowErrors = c.IsChecked; } break; 
                case 1005002:
                    { CheckBox c = GetCheckBox(controlNo); ShowWarnings = c.IsChecked; } break; 
                case 1005003:
                    { CheckBox c = GetCheckBox(controlNo); ShowTips = c.IsChecked; } break; 
                case 1005004:
                    { CheckBox c = GetCheckBox(controlNo); ShowHidden = c.IsChecked; } break; 
            }

            UpdateDeklarationItems(TreeView4);
            UpdateDeklarationItems(TreeView5);
            UpdateDeklarationCanvas();
            return 0;
        }
    }
}
