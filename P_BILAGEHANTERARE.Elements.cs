/*
 * Maintains a tree of form elements, in which each TreeViewItem's header StackPanel holds a Button
 * at index 0 whose Tag is an ElementObject carrying the Form, followed by status and message
 * icons. New elements copy their look from TreeViewItem_DefaultElement, and InitializeMessages
 * rebuilds the icons after the button from the form's finished and print state and from
 * MessageList. Deleting, moving and sorting change the tree's Items directly and then call the
 * shared refresh steps: layout, text update, line redraw and context panels. Helpers convert
 * between a TreeViewItem, its Button and its ElementObject, and throw NotSupportedException for
 * any other type. Context menus are rebuilt from scratch each time they open.
 */
using CommonWinSkattFunctions;
using CoreEventManager;
using CoreFormModel;
using CoreInfo;
using CoreMain;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WinSkattEventManager;
using WinSkattMainClass;

public partial class P_BILAGEHANTERARE : WinSkattGeneralFormWorksheet
{
    #region Methods
    /// <summary>
    /// Deletes every selected element in both trees except main forms. For each one it first
    /// records a FORM_TREE_DELETE action with a snapshot of the form and its page fields, then
    /// deletes the form and its worksheet tab, detaches the element's children and removes the
    /// element itself.
    /// </summary>
    public void DeleteSelectedElements()
    {
        List<TreeViewItem> itemToRemove = new List<TreeViewItem>();
        GetSelectedElements(TreeViewItem_Forms1, ref itemToRemove);
        GetSelectedElements(TreeViewItem_Forms2, ref itemToRemove);
        // Processes the collected items in the opposite order from the one GetSelectedElements
        // added them in.
        itemToRemove.Reverse();

        for (int i = 0; i < itemToRemove.Count; i++)
        {
            ElementObject obj = GetElementObject(GetButton(itemToRemove[i]));
            Form form = obj.Form;
            // Main forms are passed over without any message, so they stay in the tree even when
            // they were selected.
            if (!ApplicationInfo.FormInfo.IsMainForm(form.FormNo))
            {
                // Snapshots every page by following GetFirstPageNo and GetNextPageNo until the
                // page number 0 is reached. A page that GetPage returns null for still gets an
                // entry, with an empty field list, so each page number is kept.
                List<SavedPageOfForm> savedPages = new List<SavedPageOfForm>();
                long pageNo = form.GetFirstPageNo();
                while (pageNo != 0)
                {
                    CoreFormModel.Page p = form.GetPage(pageNo);
                    SavedPageOfForm savedPage = new SavedPageOfForm();
                    if (p != null)
                    {
                        for (int j = 0; j < p.FieldList.Count; j++)
                        {
                            // Each field is stored as a new Field built from the page's field.
                            savedPage.fields.Add(new Field(p.FieldList[j] as Field));
                        }
                    }
                    savedPage.pageNo = pageNo;
                    pageNo = form.GetNextPageNo(pageNo);
                    savedPages.Add(savedPage);

                }
                // The snapshot is built before DeleteForm so that finished, link, print flag and
                // sort number are read from the form while it still exists.
                FormTree_Object ft_obj = new FormTree_Object(form.FormNo, form.Finished, form.Link, form.MultNo, form.EnclNoInternal, form.EnclNoExternal, WinSkattMain.Instance.GetPrintForm(form.FormNo, form.EnclNoInternal), GetElementObject(GetButton(itemToRemove[i])).SortNumber);
                // The action is queued before any deletion, so it holds the form's state from
                // before the change.
                WinSkattEventManager.WinSkattEventManager.Instance.Add(new CoreEventManager.Action(ActionType.FORM_TREE_DELETE, new WinSkattEventManager.TreeDelete_Value(ft_obj, savedPages)));
                WinSkattMain.Instance.DeleteForm(GetElementObject(GetButton(itemToRemove[i])).Form.FormNo, GetElementObject(GetButton(itemToRemove[i])).Form.MultNo);
                WinSkattMain.Instance.DeleteTabItemToWorksheet(form.FormNo, form.MultNo);
                // Repeats until the element has no child items. The index passed is the position
                // of the element's top-level element ancestor in TreeViewItem_Forms1, which is -1
                // if that ancestor sits under the other tree. The loop ends only once
                // DisconnectChildren has reduced Items.Count to zero.
                while (((TreeViewItem)((StackPanel)GetButton(itemToRemove[i]).Parent).Parent).Items.Count > 0)
                {
                    DisconnectChildren((TreeViewItem)((StackPanel)GetButton(itemToRemove[i]).Parent).Parent, TreeViewItem_Forms1.Items.IndexOf(GetFirstParentOfItem((TreeViewItem)((StackPanel)GetButton(itemToRemove[i]).Parent).Parent)));
                }
                while (((TreeViewItem)((StackPanel)GetButton(itemToRemove[i]).Parent).Parent).Items.Count > 0)
                {
                    DisconnectChildren((TreeViewItem)((StackPanel)GetButton(itemToRemove[i]).Parent).Parent, TreeViewItem_Forms2.Items.IndexOf(GetFirstParentOfItem((TreeViewItem)((StackPanel)GetButton(itemToRemove[i]).Parent).Parent)));
                }
                // Removal happens last because the loops above find the TreeViewItem through the
                // button's parent chain, which must still be intact.
                RemoveElement((TreeViewItem)((StackPanel)GetButton(itemToRemove[i]).Parent).Parent);
            }
        }
        itemToRemove.Clear();
        // Forces a WPF layout pass before the texts and connecting lines are rebuilt, so those
        // steps work from the tree's new arrangement.
        Canvas.UpdateLayout();
        UpdateText(TreeViewItem_Forms1);
        // The second tree may be null. The first tree is used without a check.
        if (TreeViewItem_Forms2 != null)
        {
            UpdateText(TreeViewItem_Forms2);
        }
        DestroyLines();
        UpdateLines();
        UpdateContextPanels();
        PopulateDeklarationskontroll();
    }

    /// <summary>
    /// Moves an element into parent at toListPosition, whether it currently sits in parent or
    /// elsewhere, and marks the document as changed. The position counts indices as they are before
    /// the move. It is adjusted only when the element already belongs to parent and is moving down.
    /// </summary>
    public static void MoveElement(int toListPosition, TreeViewItem element, TreeViewItem parent)
    {
        // This is the same object reference, not a clone. It is kept so the element can be
        // inserted again after RemoveElement has detached it.
        TreeViewItem copy = element;
        // When moving down within the same parent, removing the element shifts later indices down
        // by one. For example, with A,B,C,D, moving A to 3 gives 3>0, so the position becomes
        // 2. After removal (B,C,D) the order is B,C,A,D.
        if (parent.Items.Contains(element) && toListPosition > parent.Items.IndexOf(element))
        {
            toListPosition -= 1;
        }
        RemoveElement(element);
        // Insert throws if the adjusted position is greater than the number of items left after
        // removal.
        parent.Items.Insert(toListPosition, copy);
        MainCore.IsDirty = true;
    }

    /// <summary>
    /// Returns the element's button, which is always child 0 of the header StackPanel. The exact
    /// type is checked, so a subclass of TreeViewItem also throws, and a null argument fails on
    /// GetType.
    /// </summary>
    public static Button GetButton(object element)
    {
        if (element.GetType() == typeof(TreeViewItem))
        {
            return (Button)((StackPanel)((TreeViewItem)element).Header).Children[0];
        }
        else
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Reads the ElementObject kept in the button's Tag. A Tag of another type makes the cast
    /// throw, and a null Tag yields null.
    /// </summary>
    private static ElementObject GetElementObject(object element)
    {
        if (element.GetType() == typeof(Button))
        {
            return ((ElementObject)((Button)element).Tag);
        }
        else
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Builds a form element that looks like TreeViewItem_DefaultElement: a header StackPanel
    /// holding one Button, whose content is a StackPanel with a TextBlock. Its ElementObject takes
    /// Type from the template button's Tag text and Name, sort number, print flag and Form from the
    /// arguments. The button is wired for double-click navigation, drag start and end, click and a
    /// lazily filled context menu.
    /// </summary>
    private TreeViewItem CreateNewElement(string text, string name, long ownsortnumber, bool print, Form form)
    {
        // The template button supplies only its template, sizes, content background and TextBlock
        // layout. It is not put in the new tree.
        Button a_button = (Button)((StackPanel)TreeViewItem_DefaultElement.Header).Children[0] as Button;

        TreeViewItem newElement = new TreeViewItem();
        newElement.ItemContainerStyle = this.TreeViewItem_DefaultElement.ItemContainerStyle;
        newElement.Margin = this.TreeViewItem_DefaultElement.Margin;
        newElement.IsExpanded = true;

        // Create Controls
        newElement.Header = new StackPanel();
        StackPanel header = (StackPanel)newElement.Header;
        // The button must be child 0 because GetButton, GetFirstParentOfItem and SortByIndex all
        // read Children[0].
        header.Children.Add(new Button());
        header.Orientation = ((StackPanel)TreeViewItem_DefaultElement.Header).Orientation;
        header.HorizontalAlignment = ((StackPanel)TreeViewItem_DefaultElement.Header).HorizontalAlignment;
        header.Height = ((StackPanel)TreeViewItem_DefaultElement.Header).Height;
        header.Width = ((StackPanel)TreeViewItem_DefaultElement.Header).Width;

        // Set some properties
        ((Button)(header.Children[0])).Tag = new ElementObject();
        ((Button)(header.Children[0])).Template = a_button.Template;
        ((Button)(header.Children[0])).Height = a_button.Height;
        ((Button)(header.Children[0])).Width = a_button.Width;
        ((Button)(header.Children[0])).MouseDoubleClick += GoToForm;
        ((Button)(header.Children[0])).PreviewMouseLeftButtonDown += StartDrag;
        ((Button)(header.Children[0])).PreviewMouseLeftButtonUp += EndDrag;
        ((Button)(header.Children[0])).Click += Element_Click;

        ((Button)(header.Children[0])).ContextMenu = new ContextMenu();
        ((Button)(header.Children[0])).ContextMenuOpening += ContextMenuInitialize;

        // Set Properties in Tag
        ((ElementObject)((Button)(header.Children[0])).Tag).Type = a_button.Tag.ToString();
        ((ElementObject)((Button)(header.Children[0])).Tag).Name = name;
        ((ElementObject)((Button)(header.Children[0])).Tag).OwnSortNumber = ownsortnumber;
        ((ElementObject)((Button)(header.Children[0])).Tag).Mark_Print = print;
        ((ElementObject)((Button)(header.Children[0])).Tag).Form = form;
        ((ElementObject)((Button)(header.Children[0])).Tag).Is_Selected = false;

        ((Button)(header.Children[0])).Content = new StackPanel();
        ((StackPanel)((Button)(header.Children[0])).Content).Background = ((StackPanel)a_button.Content).Background;
        ((StackPanel)((Button)(header.Children[0])).Content).Orientation = ((StackPanel)a_button.Content).Orientation;
        ((StackPanel)((Button)(header.Children[0])).Content).Height = ((StackPanel)a_button.Content).Height;
        // Text under 30 characters gets a fixed width of 200. For example, a 12-character name is
        // 200 wide, while a 45-character name uses the template content's width.
        if (text.Length < 30) { ((StackPanel)((Button)(header.Children[0])).Content).Width = 200; }
        else { ((StackPanel)((Button)(header.Children[0])).Content).Width = ((StackPanel)a_button.Content).Width; }
        ((StackPanel)((Button)(header.Children[0])).Content).HorizontalAlignment = ((StackPanel)a_button.Content).HorizontalAlignment;

        TextBlock default_textblock = (TextBlock)((StackPanel)a_button.Content).Children[0] as TextBlock;
        TextBlock tb = new TextBlock();
        tb.Text = text;
        tb.FontFamily = new FontFamily("Arial");
        tb.HorizontalAlignment = default_textblock.HorizontalAlignment;
        tb.VerticalAlignment = default_textblock.VerticalAlignment;
        tb.Margin = default_textblock.Margin;
        ((StackPanel)((Button)(header.Children[0])).Content).Children.Add(tb);
        ((Button)(header.Children[0])).Cursor = Cursors.Hand;

        // Must run after the button is in the header and the Form is set in the Tag, because
        // InitializeMessages adds icons to button.Parent and reads the Form.
        InitializeMessages((Button)((StackPanel)newElement.Header).Children[0]);

        return newElement;
    }

    /// <summary>
    /// Builds the item that shows the trimmed comment text from BasInfo.Comments. Its button gets
    /// no ElementObject Tag and no context menu, is not focusable, and responds only to
    /// double-click.
    /// </summary>
    private TreeViewItem CreateCommentItem()
    {
        Button a_button = (Button)((StackPanel)TreeViewItem_DefaultElement.Header).Children[0] as Button;

        TreeViewItem newElement = new TreeViewItem();
        newElement.Margin = this.TreeViewItem_DefaultElement.Margin;
        newElement.ItemContainerStyle = this.TreeViewItem_DefaultElement.ItemContainerStyle;
        newElement.IsExpanded = true;

        // Create Controls
        newElement.Header = new StackPanel();
        StackPanel header = (StackPanel)newElement.Header;
        header.Children.Add(new Button());
        header.Orientation = ((StackPanel)TreeViewItem_DefaultElement.Header).Orientation;
        header.HorizontalAlignment = ((StackPanel)TreeViewItem_DefaultElement.Header).HorizontalAlignment;

        // Set some properties
        ((Button)(header.Children[0])).MouseDoubleClick += GoToComments;
        ((Button)(header.Children[0])).Focusable = false;

        ((Button)(header.Children[0])).Content = new StackPanel();
        ((StackPanel)((Button)(header.Children[0])).Content).Background = ((StackPanel)a_button.Content).Background;
        ((StackPanel)((Button)(header.Children[0])).Content).Orientation = ((StackPanel)a_button.Content).Orientation;
        ((StackPanel)((Button)(header.Children[0])).Content).MaxWidth = 250;
        ((StackPanel)((Button)(header.Children[0])).Content).HorizontalAlignment = ((StackPanel)a_button.Content).HorizontalAlignment;

        TextBlock default_textblock = (TextBlock)((StackPanel)a_button.Content).Children[0] as TextBlock;
        TextBlock tb = new TextBlock();
        tb.Text = WinSkattMain.Instance.BasInfo.Comments.Trim();
        // Text over 36 characters gets a fixed width of 242 and wraps inside the 250 MaxWidth. For
        // example, 60 characters wrap onto several lines, while 20 characters use the template
        // content's width.
        if (tb.Text.Length > 36) { tb.Width = 242; }
        else { tb.Width = ((StackPanel)a_button.Content).Width; }
        tb.FontFamily = new FontFamily("Arial");
        tb.HorizontalAlignment = default_textblock.HorizontalAlignment;
        tb.VerticalAlignment = default_textblock.VerticalAlignment;
        tb.TextWrapping = TextWrapping.Wrap;
        tb.Margin = default_textblock.Margin;
        ((StackPanel)((Button)(header.Children[0])).Content).Children.Add(tb);

        return newElement;
    }

    /// <summary>
    /// Finds the first element below treeItem, searched depth first and up to four levels deep,
    /// whose form matches a link written as formNo-enclNoInternal. For example, "12-3" gives formNo
    /// 12 and enclNoInternal 3. treeItem itself is not tested, and null is returned when nothing
    /// matches.
    /// </summary>
    private static TreeViewItem FindElementByLink(string link, TreeViewItem treeItem)
    {
        // A link with fewer than two parts throws IndexOutOfRangeException, and a part that is not
        // a number throws FormatException. The first part is parsed with the invariant culture and
        // the second with the current culture.
        string[] splitLink = link.Split('-');
        long formNo = long.Parse(splitLink[0], CultureInfo.InvariantCulture);
        long enclNoInternal = long.Parse(splitLink[1]);
        for (int i1 = 0; i1 < treeItem.Items.Count; i1++)
        {
            // Every child must be a form element. A non-TreeViewItem child becomes null here and a
            // button without an ElementObject Tag gives null, and either makes the comparison
            // throw.
            TreeViewItem child1 = treeItem.Items[i1] as TreeViewItem;
            if (GetElementObject(GetButton(child1)).Form.EnclNoInternal == enclNoInternal && GetElementObject(GetButton(child1)).Form.FormNo == formNo)
            {
                return child1;
            }
            for (int i2 = 0; i2 < child1.Items.Count; i2++)
            {
                TreeViewItem child2 = child1.Items[i2] as TreeViewItem;
                if (GetElementObject(GetButton(child2)).Form.EnclNoInternal == enclNoInternal && GetElementObject(GetButton(child2)).Form.FormNo == formNo)
                {
                    return child2;
                }
                for (int i3 = 0; i3 < child2.Items.Count; i3++)
                {
                    TreeViewItem child3 = child2.Items[i3] as TreeViewItem;
                    if (GetElementObject(GetButton(child3)).Form.EnclNoInternal == enclNoInternal && GetElementObject(GetButton(child3)).Form.FormNo == formNo)
                    {
                        return child3;
                    }
                    for (int i4 = 0; i4 < child3.Items.Count; i4++)
                    {
                        TreeViewItem child4 = child3.Items[i4] as TreeViewItem;
                        if (GetElementObject(GetButton(child4)).Form.EnclNoInternal == enclNoInternal && GetElementObject(GetButton(child4)).Form.FormNo == formNo)
                        {
                            return child4;
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Climbs from item through the parents whose header carries an ElementObject, either as a
    /// Button or as a StackPanel's first button. It returns the highest such element, so the
    /// container above it, such as a tree root, is never returned unless item is that container.
    /// Each parent is cast to TreeViewItem, so any other parent type throws.
    /// </summary>
    public static TreeViewItem GetFirstParentOfItem(TreeViewItem item)
    {
        TreeViewItem currentparent = item;
        while (currentparent.Parent != null)
        {
            Button btn = ((TreeViewItem)currentparent.Parent).Header as Button;
            StackPanel sp = ((TreeViewItem)currentparent.Parent).Header as StackPanel;
            // A StackPanel header is expected to hold a Button with a non-null Tag at index 0,
            // because its Tag type is read without a check.
            if ((btn == null || btn.Tag == null || btn.Tag.GetType() != typeof(ElementObject)) && (sp == null || ((Button)sp.Children[0]).Tag.GetType() != typeof(ElementObject)))
            {
                break;
            }
            currentparent = (TreeViewItem)currentparent.Parent;
        }
        return currentparent;
    }

    /// <summary>
    /// Goes the other way from GetButton: button, then header StackPanel, then TreeViewItem.
    /// </summary>
    private static TreeViewItem GetTreeViewItem(object element)
    {
        if (element.GetType() == typeof(Button))
        {
            return (TreeViewItem)((StackPanel)((Button)element).Parent).Parent;
        }
        else
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Rebuilds the icons after the element's button. It shows the finished icon, then the print
    /// icon, then one icon per message in MessageList for this element's form. Because the old
    /// icons are removed first, calling it again after a state change does not duplicate them.
    /// </summary>
    private void InitializeMessages(Button button)
    {
        int headerChildCount = 1;
        // Removes every header child after index 0, keeping only the button.
        while (((StackPanel)button.Parent).Children.Count > 1)
        {
            ((StackPanel)button.Parent).Children.RemoveAt(1);
            headerChildCount++;
        }

        if (GetElementObject(button).Form.Finished) // Klar Messages
        {
            Image newImage = new Image();
            newImage.Source = Default_Image_Finished.Source;
            newImage.Margin = new Thickness(10, 0, 0, 0);
            newImage.Width = 20;
            newImage.Height = 20;
            newImage.Cursor = Cursors.Hand;
            newImage.Tag = "Finished";
            newImage.Focusable = false;
            // Status icons ignore the mouse. The message icons below take hover and click events
            // instead.
            newImage.IsHitTestVisible = false;
            ((StackPanel)button.Parent).Children.Add(newImage);
        }
        if (WinSkattMain.Instance.GetPrintForm(GetElementObject(button).Form.FormNo, GetElementObject(button).Form.EnclNoInternal))
        {
            Image newImage = new Image();
            newImage.Margin = new Thickness(10, 0, 0, 0);
            newImage.Source = Default_Image_Print.Source;
            newImage.Width = 20;
            newImage.Height = 20;
            newImage.Cursor = Cursors.Hand;
            newImage.Tag = "Print";
            newImage.Focusable = false;
            newImage.IsHitTestVisible = false;
            ((StackPanel)button.Parent).Children.Add(newImage);
        }
        // MessageList and DeklarationStatus are read with the same index, so DeklarationStatus
        // must have at least as many entries as MessageList.
        for (int i = 0; i < MessageList.Count; i++)
        {
            if (MessageList[i].form == GetElementObject(button).Form)
            {
                // A hidden message is still shown when IsXSet returns true for the given value.
                if (!DeklarationStatus[i].isHidden || IsXSet(1000004L)) //DeklarationMessages
                {
                    string textType = "";
                    Image newImage = new Image();
                    // Types are matched exactly. Any other type leaves an Image with no source and
                    // no text prefix, so the icon area stays blank.
                    if (MessageList[i].type == "Varning")
                    {
                        // The default images are only read for alignment and source. A new Image
                        // is added below because a WPF element can have only one parent.
                        newImage = Default_Image_Warning;
                        textType = "Varning: ";
                    }
                    else if (MessageList[i].type == "Tips")
                    {
                        newImage = Default_Image_Hint;
                        textType = "Tips: ";
                    }
                    else if (MessageList[i].type == "Fel")
                    {
                        newImage = Default_Image_Error;
                        textType = "Fel: ";
                    }
                    Image warningImage = new Image();
                    warningImage.HorizontalAlignment = newImage.HorizontalAlignment;
                    warningImage.VerticalAlignment = newImage.VerticalAlignment;
                    warningImage.Margin = new Thickness(10, 0, 0, 0);
                    warningImage.Source = newImage.Source;
                    warningImage.Width = 20;
                    warningImage.Height = 20;
                    warningImage.Cursor = Cursors.Hand;
                    ActiproSoftware.Windows.Controls.Ribbon.Controls.ScreenTip toolTip = new ActiproSoftware.Windows.Controls.Ribbon.Controls.ScreenTip();
                    toolTip.Header = textType + MessageList[i].message;
                    toolTip.Description = MessageList[i].description;
                    // Widens the ScreenTip to 1.75 times its default width. The show duration of
                    // 3600000 milliseconds keeps the tip open for up to one hour.
                    toolTip.Width *= 1.75;
                    warningImage.ToolTip = toolTip;
                    ToolTipService.SetShowDuration(warningImage, 3600000);
                    // The message object is kept on the icon for the mouse handlers.
                    warningImage.Tag = MessageList[i];
                    warningImage.MouseEnter += WarningTip_MouseEnter;
                    warningImage.MouseLeave += WarningTip_MouseLeave;
                    warningImage.MouseLeftButtonDown += WarningTip_MouseLeftButtonDown;
                    ((StackPanel)button.Parent).Children.Add(warningImage);
                }
            }
        }
    }

    /// <summary>
    /// Sorts parent's children and then, recursively, every level below. Children are ordered by
    /// worksheet index of FormNo, and by MultNo among children with the same FormNo. For example, A
    /// with MultNo 2, B, and A with MultNo 1, where B has the lower worksheet index, become B, A1,
    /// A2. List.Sort is not stable, so items with the same FormNo and MultNo may swap.
    /// </summary>
    private void SortByIndex(TreeViewItem parent)
    {
        if (parent == null)
        {
            return;
        }
        // Sets CanDropToSort to true before any sorting starts.
        CanDropToSort = true;
        List<TreeViewItem> sortList = new List<TreeViewItem>();
        for (int i = 0; i < parent.Items.Count; i++)
        {
            sortList.Add((TreeViewItem)parent.Items[i]);
        }
        sortList.Sort(new Comparison<TreeViewItem>((object1, object2) =>
        {
            if (((ElementObject)((Button)((StackPanel)object1.Header).Children[0]).Tag).Form.FormNo == ((ElementObject)((Button)((StackPanel)object2.Header).Children[0]).Tag).Form.FormNo)
            {
                return ((ElementObject)((Button)((StackPanel)object1.Header).Children[0]).Tag).Form.MultNo.CompareTo(((ElementObject)((Button)((StackPanel)object2.Header).Children[0]).Tag).Form.MultNo);
            }
            else
            {
                return ApplicationInfo.FormInfo.GetWorksheetIndex(((ElementObject)((Button)((StackPanel)object1.Header).Children[0]).Tag).Form.FormNo).CompareTo(ApplicationInfo.FormInfo.GetWorksheetIndex(((ElementObject)((Button)((StackPanel)object2.Header).Children[0]).Tag).Form.FormNo));
            }
        }));
        // The items are cleared and added again in sorted order because Items is the tree's own
        // collection.
        parent.Items.Clear();
        for (int i = 0; i < sortList.Count; i++)
        {
            parent.Items.Add(sortList[i]);
        }
        parent.Items.Refresh();
        Canvas.UpdateLayout();
        for (int i = 0; i < parent.Items.Count; i++)
        {
            // Every recursive call also runs layout and a full line redraw, so lines are rebuilt
            // once per sorted node.
            SortByIndex((TreeViewItem)parent.Items[i]);
        }
        Canvas.UpdateLayout();
        DestroyLines();
        UpdateLines();
    }

    /// <summary>
    /// Refills the button's context menu each time it opens. The multi-selection menu is used when
    /// this element is selected and more than one element is selected, and otherwise the
    /// single-form menu is used. Each item stores the button in Tag, and PopUpMenuClick tells the
    /// items apart by Name.
    /// </summary>
    private void CreatePopupMenuOnForm(Button button)
    {
        button.ContextMenu.Items.Clear();
        if (GetElementIsSelected((TreeViewItem)((StackPanel)button.Parent).Parent) && GetNumberOfElementsSelected() > 1)
        {
            MenuItem menu_goto = new MenuItem();
            menu_goto.Name = "Goto";
            menu_goto.Header = "Gå till blankett";
            menu_goto.Tag = button;
            menu_goto.Click += new RoutedEventHandler(PopUpMenuClick);
            button.ContextMenu.Items.Add(menu_goto);

            // The new-form entry is offered only for form types that allow several copies.
            if (ApplicationInfo.FormInfo.IsMultiple(GetElementObject(button).Form.FormNo))
            {
                MenuItem menu_new = new MenuItem();
                menu_new.Name = "New";
                menu_new.Header = "Ny blankett";
                menu_new.Tag = button;
                menu_new.Click += new RoutedEventHandler(PopUpMenuClick);
                button.ContextMenu.Items.Add(menu_new);
            }

            // In the multi-selection menu, whether to offer marking or unmarking is decided by the
            // clicked form alone, even though the entries speak of all selected forms.
            if (WinSkattMain.Instance.GetPrintForm(GetElementObject(button).Form.FormNo, GetElementObject(button).Form.EnclNoInternal))
            {
                MenuItem menu_unprint = new MenuItem();
                menu_unprint.Name = "Mul_UnMarkPrint";
                menu_unprint.Header = "Markera dessa ej utskrift";
                menu_unprint.Tag = button;
                menu_unprint.Click += new RoutedEventHandler(PopUpMenuClick);
                button.ContextMenu.Items.Add(menu_unprint);
            }
            else
            {
                MenuItem menu_print = new MenuItem();
                menu_print.Name = "Mul_MarkPrint";
                menu_print.Header = "Markera dessa utskrift";
                menu_print.Tag = button;
                menu_print.Click += new RoutedEventHandler(PopUpMenuClick);
                button.ContextMenu.Items.Add(menu_print);
            }
            if (GetElementObject(button).Form.Finished)
            {
                MenuItem menu_unmark = new MenuItem();
                menu_unmark.Name = "Mul_UnMarkDone";
                menu_unmark.Header = "Markera dessa som ej klara";
                menu_unmark.Tag = button;
                menu_unmark.Click += new RoutedEventHandler(PopUpMenuClick);
                button.ContextMenu.Items.Add(menu_unmark);
            }
            else
            {
                MenuItem menu_mark = new MenuItem();
                menu_mark.Name = "Mul_MarkDone";
                menu_mark.Header = "Markera dessa som klara";
                menu_mark.Tag = button;
                menu_mark.Click += new RoutedEventHandler(PopUpMenuClick);
                button.ContextMenu.Items.Add(menu_mark);
            }
            MenuItem menu_mulprint = new MenuItem();
            menu_mulprint.Name = "Mul_Print";
            menu_mulprint.Header = "Skriv ut markerade blanketter";
            menu_mulprint.Tag = button;
            menu_mulprint.Click += new RoutedEventHandler(PopUpMenuClick);
            button.ContextMenu.Items.Add(menu_mulprint);
            // The remove-links entry appears only when the clicked form has a link.
            if (GetElementObject(button).Form.HasLink())
            {
                MenuItem menu_mulremove = new MenuItem();
                menu_mulremove.Name = "Mul_RemoveLink";
                menu_mulremove.Header = "Ta bort alla kopplingar från markerade blanketter";
                menu_mulremove.Tag = button;
                menu_mulremove.Click += new RoutedEventHandler(PopUpMenuClick);
                button.ContextMenu.Items.Add(menu_mulremove);
            }
            // The multi-selection delete entry does not check for main forms.
            // DeleteSelectedElements leaves those out instead.
            MenuItem menu_mulremoveelement = new MenuItem();
            menu_mulremoveelement.Name = "Mul_Del";
            menu_mulremoveelement.Header = "Ta bort markerade blanketter";
            menu_mulremoveelement.Tag = button;
            menu_mulremoveelement.Click += new RoutedEventHandler(PopUpMenuClick);
            button.ContextMenu.Items.Add(menu_mulremoveelement);
        }
        else
        {
            MenuItem menu_goto = new MenuItem();
            menu_goto.Name = "Goto";
            menu_goto.Header = "Gå till blankett";
            menu_goto.Tag = button;
            menu_goto.Click += new RoutedEventHandler(PopUpMenuClick);
            button.ContextMenu.Items.Add(menu_goto);
            if (ApplicationInfo.FormInfo.IsMultiple(GetElementObject(button).Form.FormNo))
            {
                MenuItem menu_new = new MenuItem();
                menu_new.Name = "New";
                menu_new.Header = "Ny blankett";
                menu_new.Tag = button;
                menu_new.Click += new RoutedEventHandler(PopUpMenuClick);
                button.ContextMenu.Items.Add(menu_new);
            }
            if (WinSkattMain.Instance.GetPrintForm(GetElementObject(button).Form.FormNo, GetElementObject(button).Form.EnclNoInternal))
            {
                MenuItem menu_unprint = new MenuItem();
                menu_unprint.Name = "UnMarkPrint";
                menu_unprint.Header = "Markera ej utskrift";
                menu_unprint.Tag = button;
                menu_unprint.Click += new RoutedEventHandler(PopUpMenuClick);
                button.ContextMenu.Items.Add(menu_unprint);
            }
            else
            {
                MenuItem menu_print = new MenuItem();
                menu_print.Name = "MarkPrint";
                menu_print.Header = "Markera utskrift";
                menu_print.Tag = button;
                menu_print.Click += new RoutedEventHandler(PopUpMenuClick);
                button.ContextMenu.Items.Add(menu_print);
            }
            if (GetElementObject(button).Form.Finished)
            {
                MenuItem menu_unmark = new MenuItem();
                menu_unmark.Name = "UnMarkDone";
                menu_unmark.Header = "Markera som ej klar";
                menu_unmark.Tag = button;
                menu_unmark.Click += new RoutedEventHandler(PopUpMenuClick);
                button.ContextMenu.Items.Add(menu_unmark);
            }
            else
            {
                MenuItem menu_mark = new MenuItem();
                menu_mark.Name = "MarkDone";
                menu_mark.Header = "Markera som klar";
                menu_mark.Tag = button;
                menu_mark.Click += new RoutedEventHandler(PopUpMenuClick);
                button.ContextMenu.Items.Add(menu_mark);
            }
            MenuItem menu_printform = new MenuItem();
            menu_printform.Name = "Print";
            menu_printform.Header = "Skriv ut blankett";
            menu_printform.Tag = button;
            menu_printform.Click += new RoutedEventHandler(PopUpMenuClick);
            button.ContextMenu.Items.Add(menu_printform);
            if (GetElementObject(button).Form.HasLink())
            {
                MenuItem menu_removelink = new MenuItem();
                menu_removelink.Name = "RemoveLink";
                menu_removelink.Header = "Ta bort alla kopplingar";
                menu_removelink.Tag = button;
                menu_removelink.Click += new RoutedEventHandler(PopUpMenuClick);
                button.ContextMenu.Items.Add(menu_removelink);
            }
            // In the single-form menu, main forms get no delete entry.
            if (!ApplicationInfo.FormInfo.IsMainForm(GetElementObject(button).Form.FormNo))
            {
                MenuItem menu_removeelement = new MenuItem();
                menu_removeelement.Name = "Del";
                menu_removeelement.Header = "Ta bort blankett";
                menu_removeelement.Tag = button;
                menu_removeelement.Click += new RoutedEventHandler(PopUpMenuClick);
                button.ContextMenu.Items.Add(menu_removeelement);
            }
        }
    }
    #endregion
}
