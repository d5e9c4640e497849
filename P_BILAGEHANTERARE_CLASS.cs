/*
 * Builds and maintains the worksheet's list of declaration messages (errors "Fel", warnings
 * "Varning", tips "Tips"), and handles the clicks, menus, selection and drag starts on that list
 * and on the form elements. CreateNewFormMessageElement turns one MessageList entry into a tree
 * item whose header button carries its state in a DeklarationElements Tag; CreateSubItem adds the
 * description row under it. When isInitialized is set, expansion and hidden state are restored
 * from DeklarationStatus, and UpdateStatus writes expansion back to it. UpdateDeklarationItems
 * applies the Show* filters, and UpdateDeklarationCanvas then sizes the surrounding canvas, grid,
 * rectangle and lines to the widest visible item. The navigation handlers map each message's
 * control number to a field, a dialog or a recalculation.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.IO;
using System.Windows.Media;
using System.Linq;
using System.Windows.Shapes;
using System.Collections.Generic;
using System.ComponentModel;
using WinSkattMainClass;
using CoreInfo;
using CoreDataBase;
using CommonWinSkattFunctions;
using CoreUtilities;
using WinSkattWarningManager;
using CoreWarningManager;
using CoreFileSerializer;

public partial class P_BILAGEHANTERARE : WinSkattGeneralFormWorksheet {

    /// <summary>
    /// Hooks ActualHeight changes on every top-level item of TreeView4 and TreeView5 and on the
    /// first child of each, so expanding or collapsing a message re-sizes the canvas. It only walks
    /// the items present at call time, so it must run after the trees are filled.
    /// </summary>
    private void CreateEvents() {
        DependencyPropertyDescriptor d = DependencyPropertyDescriptor.FromProperty(FrameworkElement.ActualHeightProperty, typeof(TreeViewItem));
        for (int i = 0; i < TreeView4.Items.Count; i++) {
            TreeViewItem tempElement = TreeView4.Items[i] as TreeViewItem;
            d.AddValueChanged(tempElement, Update_Element);
            if (tempElement.Items.Count > 0) {
                tempElement = tempElement.Items[0] as TreeViewItem;
                d.AddValueChanged(tempElement, Update_Element);
            }
        }

        for (int i = 0; i < TreeView5.Items.Count; i++) {
            TreeViewItem tempElement = TreeView5.Items[i] as TreeViewItem;
            d.AddValueChanged(tempElement, Update_Element);
            if (tempElement.Items.Count > 0) {
                tempElement = tempElement.Items[0] as TreeViewItem;
                d.AddValueChanged(tempElement, Update_Element);
            }
        }
    }
  
    /// <summary>
    /// pos indexes MessageList and, once isInitialized is set, DeklarationStatus too, so both need
    /// an entry at pos. The header button of TreeViewItem_DefaultElement serves only as a style
    /// source whose sizes, alignment and orientation are copied.
    /// </summary>
    private TreeViewItem CreateNewFormMessageElement(int pos, Image typeImage) {                                  
        Button probeButton = ((TreeViewItem_DefaultElement.Header as StackPanel).Children[0] as Button);
        TreeViewItem newTreeViewItem = new TreeViewItem();
        newTreeViewItem.ItemContainerStyle = TreeViewItem_DefaultElement.ItemContainerStyle;
        newTreeViewItem.Margin = TreeViewItem_DefaultElement.Margin;
        // A rebuild keeps the user's expanded or collapsed choice. A first build always starts
        // collapsed.
        if (isInitialized) {
            newTreeViewItem.IsExpanded = DeklarationStatus[pos].isExpanded;
        } else {
            newTreeViewItem.IsExpanded = false;
        }
        newTreeViewItem.Header = new StackPanel();     
        // A positive control number means a jump to a field and a negative one means a dialog.
        // Zero leaves the item with no tooltip.
        if (MessageList[pos].controlToSetFocusOn > 0) {
            newTreeViewItem.ToolTip = "Dubbelklicka för att gå till";
        } else if (MessageList[pos].controlToSetFocusOn < 0) {
            newTreeViewItem.ToolTip = "Dubbelklicka för att öppna dialogen";
        }

        StackPanel sP = newTreeViewItem.Header as StackPanel;       
        sP.Children.Add(new Button());
        sP.Orientation = (TreeViewItem_DefaultElement.Header as StackPanel).Orientation;
        sP.HorizontalAlignment = (TreeViewItem_DefaultElement.Header as StackPanel).HorizontalAlignment;
        sP.Height = (TreeViewItem_DefaultElement.Header as StackPanel).Height;
        sP.Width = (TreeViewItem_DefaultElement.Header as StackPanel).Width;
        (sP.Children[0] as Button).Tag = new DeklarationElements();
        // On a rebuild the stored index is kept, so DeklarationStatus entries still match by
        // index. On a first build the index is the MessageList position.
        if (isInitialized) {
            ((sP.Children[0] as Button).Tag as DeklarationElements).hidden = DeklarationStatus[pos].isHidden;
            ((sP.Children[0] as Button).Tag as DeklarationElements).type = DeklarationStatus[pos].type;
            ((sP.Children[0] as Button).Tag as DeklarationElements).focusControlNo = DeklarationStatus[pos].control;
            ((sP.Children[0] as Button).Tag as DeklarationElements).index = DeklarationStatus[pos].index;
            ((sP.Children[0] as Button).Tag as DeklarationElements).multNo = DeklarationStatus[pos].multNo;
        } else {
            ((sP.Children[0] as Button).Tag as DeklarationElements).hidden = false;
            ((sP.Children[0] as Button).Tag as DeklarationElements).type = MessageList[pos].type;
            ((sP.Children[0] as Button).Tag as DeklarationElements).focusControlNo = MessageList[pos].controlToSetFocusOn;
            ((sP.Children[0] as Button).Tag as DeklarationElements).index = pos;
            // Without a form, multNo keeps its default value and is passed to ShowControl as it
            // is.
            if (MessageList[pos].form != null) {
                ((sP.Children[0] as Button).Tag as DeklarationElements).multNo = MessageList[pos].form.MultNo;
            }
        }
        
        // Hidden messages are drawn with gray text. Visible ones get their background cleared
        // instead.
        if (isInitialized && DeklarationStatus[pos].isHidden) {
            (sP.Children[0] as Button).Foreground = Brushes.Gray;
        } else {
            (sP.Children[0] as Button).Background = null;
        }
        (sP.Children[0] as Button).Width = probeButton.Width;
        (sP.Children[0] as Button).MouseDoubleClick += GoToWarning;
        (sP.Children[0] as Button).Focusable = false;
        (sP.Children[0] as Button).ContextMenu = new ContextMenu();
        (sP.Children[0] as Button).ContextMenuOpening += ContextDekMenuInitialize;

        (sP.Children[0] as Button).Content = new StackPanel();
        ((sP.Children[0] as Button).Content as StackPanel).Background = null;
        ((sP.Children[0] as Button).Content as StackPanel).Orientation = (probeButton.Content as StackPanel).Orientation;
        ((sP.Children[0] as Button).Content as StackPanel).HorizontalAlignment = (probeButton.Content as StackPanel).HorizontalAlignment;

        // tB1 is used only to copy its alignment and margin onto the new text.
        TextBlock tB1 = (probeButton.Content as StackPanel).Children[0] as TextBlock;

        TextBlock tB2 = new TextBlock();
        tB2.TextWrapping = TextWrapping.Wrap;
        // Caps the message text at 450 wide so long messages wrap instead of widening the row, and
        // with it the canvas width computed in UpdateDeklarationCanvas.
        tB2.MaxWidth = 450;
        tB2.Text = MessageList[pos].message;
        tB2.FontFamily = new FontFamily("Arial");
        tB2.HorizontalAlignment = tB1.HorizontalAlignment;
        tB2.VerticalAlignment = tB1.VerticalAlignment;
        tB2.Margin = tB1.Margin;

        ((sP.Children[0] as Button).Content as StackPanel).Children.Add(typeImage);
        ((sP.Children[0] as Button).Content as StackPanel).Children.Add(tB2);
        (sP.Children[0] as Button).Cursor = Cursors.Hand;

        // A child row exists only when there is a description. UpdateStatus depends on this,
        // because it tracks expansion only for items that have children.
        if (MessageList[pos].description.Length != 0) {
            newTreeViewItem.Items.Add(CreateSubItem(pos));
        }
        return newTreeViewItem;
    }

    /// <summary>
    /// Builds the row shown under an expanded message: the description text, plus a button when the
    /// message has a nonzero control number.
    /// </summary>
    private TreeViewItem CreateSubItem(int position) {
        TreeViewItem newTreeViewItem = new TreeViewItem();

        newTreeViewItem.IsExpanded = false;
        newTreeViewItem.Focusable = false;
        newTreeViewItem.FlowDirection = FlowDirection.LeftToRight;

        newTreeViewItem.Header = new StackPanel();
        StackPanel sP = newTreeViewItem.Header as StackPanel;

        TextBlock textBlock = new TextBlock();
        textBlock.Text = MessageList[position].description;
        textBlock.FontFamily = new FontFamily("Arial");
        // The text width comes from the scrollSpeed field, so every description row has the same
        // width.
        textBlock.Width = scrollSpeed;
        textBlock.TextWrapping = TextWrapping.Wrap;
        sP.Children.Add(textBlock);

        // Positive numbers get a "Gå till..." button and negative numbers an "Öppna dialog"
        // button. Both call GoToVarning, which climbs back to the parent message to read its
        // control number. Zero gets no button.
        if (MessageList[position].controlToSetFocusOn > 0) {
            Button CustomButton = new Button();

            CustomButton.Cursor = Cursors.Hand;
            CustomButton.Foreground = Brushes.Black;
            CustomButton.Content = "Gå till...";
            CustomButton.FontFamily = new FontFamily("Arial");
            CustomButton.FontSize = 12;
            CustomButton.Width = 60;
            CustomButton.Height = 24;
            CustomButton.HorizontalAlignment = HorizontalAlignment.Left;
            // FindResource throws when the key is missing from the main window's resources, so
            // "ButtonControlTemplate1" must be defined there.
            CustomButton.Template = CoreSharedResources.ApplicationRoot.MainWindow.FindResource("ButtonControlTemplate1")
                    as ControlTemplate;

            CustomButton.Click += GoToVarning;

            sP.Children.Add(CustomButton);
        } else if (MessageList[position].controlToSetFocusOn < 0) {
            Button CustomButton = new Button();

            CustomButton.Foreground = Brushes.Black;
            CustomButton.FontSize = 12;
            CustomButton.FontFamily = new FontFamily("Arial");
            CustomButton.Content = "Öppna dialog";
            CustomButton.Cursor = Cursors.Hand;
            CustomButton.Width = 85;
            CustomButton.Height = 24;
            CustomButton.HorizontalAlignment = HorizontalAlignment.Left;
            CustomButton.Template = CoreSharedResources.ApplicationRoot.MainWindow.FindResource("ButtonControlTemplate1")
                    as ControlTemplate;
            CustomButton.Click += GoToVarning;
            sP.Children.Add(CustomButton);
        }

        return newTreeViewItem;
    }

    /// <summary>
    /// Rebuilt each time the menu opens, so it offers Show or Hide to match the message's current
    /// hidden flag. If the type is not one of the three strings, the entry is added with no header
    /// text.
    /// </summary>
    private void CreatePopupMenuOnDeklaration(Button button) {
        button.ContextMenu.Items.Clear();

        if (GetDeklarationElementObject(button).hidden) {
            MenuItem showMenu = new MenuItem();
            showMenu.Name = "Show";
            if (GetDeklarationElementObject(button).type == "Fel") {
                showMenu.Header = "Visa detta fel:";
            } else if (GetDeklarationElementObject(button).type == "Tips") {
                showMenu.Header = "Visa detta tips:";
            } else if (GetDeklarationElementObject(button).type == "Varning") {
                showMenu.Header = "Visa denna varning:";
            }
            // The Tag passes the message button to PopUpMenuClick, and the Name ("Show" or "Hide")
            // tells HandleMenuItemPressed which action to take.
            showMenu.Tag = button;
            showMenu.Click += PopUpMenuClick;
            button.ContextMenu.Items.Add(showMenu);
        } else {
            MenuItem hideMenu = new MenuItem();
            hideMenu.Name = "Hide";
            if (GetDeklarationElementObject(button).type == "Fel") {
                hideMenu.Header = "Dölj detta fel";
            } else if (GetDeklarationElementObject(button).type == "Tips") {
                hideMenu.Header = "Dölj detta tips";
            } else if (GetDeklarationElementObject(button).type == "Varning") {
                hideMenu.Header = "Dölj denna varning";
            }
            hideMenu.Tag = button;
            hideMenu.Click += PopUpMenuClick;
            button.ContextMenu.Items.Add(hideMenu);
        }
    }

    /// <summary>
    /// Sets the visibility of each top-level message. When the 1000004 setting is on, every message
    /// is shown whatever the filters say. Otherwise the type checks come first and the hidden check
    /// last. Example: a hidden "Tips" with ShowTips true and ShowHidden false falls through to the
    /// fourth branch and is collapsed.
    /// </summary>
    public void UpdateDeklarationItems(TreeView tree) {
        bool showHiddenIsSet = IsXSet(1000004);
        for (int k = 0; k < tree.Items.Count; k++) {
            if (ShowErrors == false && (GetDeklarationElementObject(GetButton(tree.Items[k])).type == "Fel") && !showHiddenIsSet) {
                (tree.Items[k] as TreeViewItem).Visibility = Visibility.Collapsed;
            } else if (ShowWarnings == false && (GetDeklarationElementObject(GetButton(tree.Items[k])).type == "Varning") && !showHiddenIsSet) {
                (tree.Items[k] as TreeViewItem).Visibility = Visibility.Collapsed;
            } else if (ShowTips == false && (GetDeklarationElementObject(GetButton(tree.Items[k])).type == "Tips") && !showHiddenIsSet) {
                (tree.Items[k] as TreeViewItem).Visibility = Visibility.Collapsed;
            } else if (ShowHidden == false && (GetDeklarationElementObject(GetButton(tree.Items[k])).hidden) && !showHiddenIsSet) {
                (tree.Items[k] as TreeViewItem).Visibility = Visibility.Collapsed;
            } else {
                (tree.Items[k] as TreeViewItem).Visibility = Visibility.Visible;
            }
        }

        // The tab items are refreshed first. UpdateLayout must come before
        // UpdateDeklarationCanvas, because the sizing reads ActualWidth values that only reflect
        // the new visibility after a layout pass.
        CoreWarningManager.WarningManager.Instance.UpdateTabItemToWorksheets();

        tree.UpdateLayout();
        UpdateDeklarationCanvas();
        UpdateWarningsSymbols();
    }

    /// <summary>
    /// Sizes Deklaration_Canvas and its frame (grid, rectangle, the two lines) to the widest
    /// counted item in both trees. The vertical size follows the scroller's position and height,
    /// with a minimum.
    /// </summary>
    public void UpdateDeklarationCanvas() {
        // Forces a layout pass so the ActualWidth and ActualHeight values read below are current.
        Deklaration_Canvas.UpdateLayout();
        double maxWidth = 0;
        double height1 = 0;

        bool noneVisibleInTreeView4 = true;
        bool noneVisibleInTreeView5 = true;

        Grid grid = Canvas.FindName("DekGrid") as Grid;
        Rectangle rect = Canvas.FindName("DekRect") as Rectangle;
        // Places the frame grid's left edge at the horizontal middle of the main screen canvas.
        Canvas.SetLeft(grid, MainScreen_Canvas.ActualWidth / 2);

        // noneVisibleInTreeView4 turns false at the first visible item, and only items from there on count toward
        // maxWidth, so collapsed items before it are ignored. Collapsed items after a visible one
        // can still count.
        for (int i = 0; i < TreeView4.Items.Count; i++) {
            if ((TreeView4.Items[i] as TreeViewItem).Visibility != Visibility.Collapsed) {
                noneVisibleInTreeView4 = false;
            }
            if ((TreeView4.Items[i] as TreeViewItem).ActualWidth > maxWidth && !noneVisibleInTreeView4) {
                maxWidth = (TreeView4.Items[i] as TreeViewItem).ActualWidth;
            }
        }

        for (int i = 0; i < TreeView5.Items.Count; i++) {
            if ((TreeView5.Items[i] as TreeViewItem).Visibility != Visibility.Collapsed) {
                noneVisibleInTreeView5 = false;
            }
            if ((TreeView5.Items[i] as TreeViewItem).ActualWidth > maxWidth && !noneVisibleInTreeView5) {
                maxWidth = (TreeView5.Items[i] as TreeViewItem).ActualWidth;
            }
        }

        // Adds 20 so the widest item still fits beside a visible vertical scrollbar.
        if (DeklarationScroller.ComputedVerticalScrollBarVisibility == Visibility.Visible) {
            maxWidth += (20);
        }
        
        // The second half is true only when neither tree has a visible item. In that case only the
        // height is set, with a floor of 70 and the width left as it is. Example: scroller top at
        // 30 with height 20 gives 30 + 20 + 4 = 54, raised to 70, so the grid and rect become 72.
        if ((TreeView5.Items.Count == 0 && TreeView4.Items.Count == 0) || (noneVisibleInTreeView4 && noneVisibleInTreeView5 != false)) {
            GeneralTransform positionAdDeMain = DeklarationScroller.TransformToAncestor(Deklaration_Canvas);
            var relativePosAdDeMain = positionAdDeMain.Transform(new Point(0, 0));
            Deklaration_Canvas.Height = (Math.Max(relativePosAdDeMain.Y + DeklarationScroller.ActualHeight + 4, 70));
            height1 = (Math.Max(relativePosAdDeMain.Y + DeklarationScroller.ActualHeight + 4, 70));
            grid.Height = height1 + 2;
            rect.Height = height1 + 2;
        } else {
            GeneralTransform positionAdDeMain = DeklarationScroller.TransformToAncestor(Deklaration_Canvas);
            var relativePosAdDeMain = positionAdDeMain.Transform(new Point(0, 0));

            // With visible items the floor is scrollInterpolationPixels instead of 70. The canvas
            // gets 8 more than the widest item.
            Deklaration_Canvas.Height = (Math.Max(relativePosAdDeMain.Y + DeklarationScroller.ActualHeight + 4, scrollInterpolationPixels));
            height1 = (Math.Max(relativePosAdDeMain.Y + DeklarationScroller.ActualHeight + 4, scrollInterpolationPixels));
            Deklaration_Canvas.Width = maxWidth + 8;

            GeneralTransform positionDekCanvas = Deklaration_Canvas.TransformToAncestor(MainScreen_Canvas);
            // If the canvas would run past the bottom of the main screen, its height is capped at
            // 80% of that screen and the scroller's MaxHeight is capped to match. Example: screen
            // 1000 high, scroller top at 40 gives height 800 and MaxHeight 800 - 40 - 4 = 756.
            if ((positionDekCanvas.Transform(new Point(0, 0)).Y + Deklaration_Canvas.ActualHeight) > MainScreen_Canvas.ActualHeight) {
                Deklaration_Canvas.Height = (MainScreen_Canvas.ActualHeight * 0.8);
                height1 = (MainScreen_Canvas.ActualHeight * 0.8);
                DeklarationScroller.MaxHeight = height1 - relativePosAdDeMain.Y - 4;
            }

            grid.Height = height1 + 2;
            rect.Height = height1 + 2;

            // A zero width means nothing was measured, so the frame widths are left unchanged.
            if (maxWidth != 0) {
                grid.Width = maxWidth + 10;
            }

            if (maxWidth != 0) {
                rect.Width = maxWidth + 10;
            }

            if (maxWidth != 0) {
                Line line1 = Canvas.FindName("Line1") as Line;
                line1.X2 = maxWidth + 8;

                line1 = Canvas.FindName("Line2") as Line;
                line1.X2 = maxWidth + 8;

                // The trees are only ever widened here, never narrowed. Both branches give the
                // same width: raw width 300 becomes 320 with a scrollbar, and 320 - 16 = 304, the
                // same as 300 + 4 without one. If TreeView4.Width is NaN (auto), the comparison is
                // false and neither tree is resized.
                if (TreeView4.Width < maxWidth) {
                    if (DeklarationScroller.ComputedVerticalScrollBarVisibility == Visibility.Visible) {
                        TreeView4.Width = maxWidth - 16;
                        TreeView5.Width = maxWidth - 16;
                    } else {
                        TreeView4.Width = maxWidth + 4;
                        TreeView5.Width = maxWidth + 4;
                    }
                }
            }
        }
        // Applies the new sizes immediately so later measurements see them.
        Deklaration_Canvas.UpdateLayout();
    }

    /// <summary>
    /// Builds the message menu just before it is shown, so it reflects the current hidden state.
    /// </summary>
    private void ContextDekMenuInitialize(object sender, ContextMenuEventArgs e) {
        CreatePopupMenuOnDeklaration(sender as Button);
    }

    /// <summary>
    /// Double-click on a message header. Control numbers -1 to -4 open dialog (3, 1) with a preset
    /// focus field. -5 opens the tax reduction dialog. Any other value goes to ShowControl with the
    /// message's multNo. Changes here must also be made in GoToVarning, which uses the same
    /// mapping.
    /// </summary>
    private void GoToWarning(object sender, MouseButtonEventArgs e) {
        Button currentButton = sender as Button;
        long controlToSetFocus = GetDeklarationElementObject(currentButton).focusControlNo;
        if (controlToSetFocus == -1) {
            WinSkattMain.Instance.FocusField = "OrgNr";
            WinSkattMain.Instance.ShowDialog(3, 1);
        } else if (controlToSetFocus == -2) {
            WinSkattMain.Instance.FocusField = "Kommun";
            WinSkattMain.Instance.ShowDialog(3, 1);
        } else if (controlToSetFocus == -3) {
            WinSkattMain.Instance.FocusField = "BSkatt";
            WinSkattMain.Instance.ShowDialog(3, 1);
        } else if (controlToSetFocus == -4) {
            WinSkattMain.Instance.FocusField = "Raken";
            WinSkattMain.Instance.ShowDialog(3, 1);
        } else if (controlToSetFocus == -5) {
            SkatteberakningMain.Skatteberakning.CreateBerakning(102);
            SkatteberakningDialogs.Skattereduktion Dlg = new SkatteberakningDialogs.Skattereduktion(null);
            Dlg.Initialize(1);
            Dlg.ShowDialog();
            // Cancel is read from the dialog class after ShowDialog returns. On cancel the method
            // returns before the list is rebuilt.
            if (SkatteberakningDialogs.Skattereduktion.Cancel == false) {
                Dlg.ProcessDialog();
            }
            else {
                return;
            }

            // The calculation runs again after ProcessDialog, so the list rebuilt by
            // PopulateDeklarationskontroll follows the dialog's changes.
            SkatteberakningMain.Skatteberakning.CreateBerakning(102);
            PopulateDeklarationskontroll();
        } else {
            WinSkattMain.Instance.ShowControl(controlToSetFocus, GetDeklarationElementObject(currentButton).multNo);
        }
    }

    /// <summary>
    /// Same mapping as GoToWarning, but started from the button in a description row.
    /// </summary>
    private void GoToVarning(object sender, RoutedEventArgs e) {
        Button currentButton = sender as Button;
        // Climbs from the button to its header StackPanel, then to the description TreeViewItem,
        // then to the parent message item whose header button holds the Tag. Any change to the
        // layout built in CreateSubItem breaks this chain.
        TreeViewItem currentTreeViewItem = ((currentButton.Parent as StackPanel).Parent as TreeViewItem).Parent as TreeViewItem;
        long controlToSetFocus = GetDeklarationElementObject(GetButton(currentTreeViewItem)).focusControlNo;

        if (controlToSetFocus == -1) {
            WinSkattMain.Instance.FocusField = "OrgNr";
            WinSkattMain.Instance.ShowDialog(3, 1);
        } else if (controlToSetFocus == -2) {
            WinSkattMain.Instance.FocusField = "Kommun";
            WinSkattMain.Instance.ShowDialog(3, 1);
        } else if (controlToSetFocus == -3) {
            WinSkattMain.Instance.FocusField = "BSkatt";
            WinSkattMain.Instance.ShowDialog(3, 1);
        } else if (controlToSetFocus == -4) {
            WinSkattMain.Instance.FocusField = "Raken";
            WinSkattMain.Instance.ShowDialog(3, 1);
        } else if (controlToSetFocus == -5) {
            SkatteberakningMain.Skatteberakning.CreateBerakning(102);
            SkatteberakningDialogs.Skattereduktion Dlg = new SkatteberakningDialogs.Skattereduktion(null);

            Dlg.Initialize(1);
            Dlg.ShowDialog();

            if (SkatteberakningDialogs.Skattereduktion.Cancel == false) {
                Dlg.ProcessDialog();
            } else {
                return;
            }

            SkatteberakningMain.Skatteberakning.CreateBerakning(102);
            PopulateDeklarationskontroll();
        } else {
            WinSkattMain.Instance.ShowControl(controlToSetFocus, GetDeklarationElementObject(GetButton(currentTreeViewItem)).multNo);
        }
    }
    
    /// <summary>
    /// Copies an item's IsExpanded into every DeklarationStatus entry with the same index, so
    /// CreateNewFormMessageElement can restore it on the next rebuild. Description rows have no
    /// children, so their height events skip this.
    /// </summary>
    private void UpdateStatus(object sender, EventArgs e) {
        TreeViewItem treeViewItem = sender as TreeViewItem;
        if (treeViewItem.Items.Count != 0) {
            Button button = GetButton(treeViewItem);
            for (int i = 0; i < DeklarationStatus.Count; i++) {
                if (GetDeklarationElementObject(button).index == DeklarationStatus[i].index) {
                    DeklarationStatus[i].isExpanded = treeViewItem.IsExpanded;
                }
            }
        }
    }

    /// <summary>
    /// Re-sizes before saving state, because a height change is usually an expand or collapse that
    /// changes the canvas.
    /// </summary>
    private void Update_Element(object sender, EventArgs e) {
        UpdateDeklarationCanvas();
        UpdateStatus(sender, e);
    }

    /// <summary>
    /// Builds the form element's menu just before it opens.
    /// </summary>
    private void ContextMenuInitialize(object sender, ContextMenuEventArgs e) {
        CreatePopupMenuOnForm(sender as Button);
    }

    /// <summary>
    /// Records from the clicked element's form number whether it is a main form and whether it can
    /// be multiple. Ctrl toggles just this element. Shift clears both form lists and selects the
    /// range from the last clicked element, and does nothing when there is no last element. A plain
    /// click selects only this element.
    /// </summary>
    public void Element_Click(object sender, RoutedEventArgs e) {
        mainForm = ApplicationInfo.FormInfo.IsMainForm(GetElementObject(sender).Form.FormNo);
        IsMultiple = ApplicationInfo.FormInfo.IsMultiple(GetElementObject(sender).Form.FormNo);

        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) {
            if (GetElementIsSelected(GetTreeViewItem(sender))) {
                SetElementSelected(GetTreeViewItem(sender), false);
            } else {
                SetElementSelected(GetTreeViewItem(sender), true);
            }
        } else if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) {
            if (LastClickedElement != null) {
                ClearAllSelectedElements(TreeViewItem_Forms1);
                ClearAllSelectedElements(TreeViewItem_Forms2);
                SetElementsSelected(LastClickedElement, GetTreeViewItem(sender));
            }
        } else {
            ClearAllSelectedElements(TreeViewItem_Forms1);
            ClearAllSelectedElements(TreeViewItem_Forms2);
            SetElementSelected(GetTreeViewItem(sender), true);
        }
        // Updated on every click, Ctrl and Shift included, so the next Shift-click uses this
        // element as the range start.
        LastClickedElement = GetTreeViewItem(sender);
    }

    /// <summary>
    /// Ends any drag begun by the same mouse press before opening the form with its form number and
    /// multNo.
    /// </summary>
    private void GoToForm(object sender, MouseButtonEventArgs e) {
        Button currentButton = sender as Button;
        EndDrag(null, null);

        WinSkattMain.Instance.ShowForm(GetElementObject(currentButton).Form.FormNo, GetElementObject(currentButton).Form.MultNo);
    }

    /// <summary>
    /// Opens the comment editor and then refreshes the comment view. An empty comment hides the
    /// tree. The emptiness check uses the untrimmed text, so a comment of spaces only shows the
    /// tree with blank text.
    /// </summary>
    private void GoToComments(object sender, MouseButtonEventArgs e) {
        WinSkattMain.Instance.BasUppgifter(@"Comments");
        Button currentButton = sender as Button;

        TextBlock foundElement = (currentButton.Content as StackPanel).Children[0] as TextBlock;
        if (WinSkattMain.Instance.BasInfo.Comments.Length == 0) {
            Kommentar_TreeView.Visibility = System.Windows.Visibility.Collapsed;
        }
        else {
            Kommentar_TreeView.Visibility = System.Windows.Visibility.Visible;
            foundElement.Text = WinSkattMain.Instance.BasInfo.Comments.Trim();

            // Text over 36 characters gets a fixed width of 242 so it wraps. Shorter text
            // auto-sizes (NaN).
            if (foundElement.Text.Length > 36) {
                foundElement.Width = 242;
            } else {
                foundElement.Width = double.NaN;
            }
        }       
    }

    private void MainScreen_Scroller_PreviewMouseWheel(object sender, MouseWheelEventArgs e) {
        // Scrolls by a quarter of the wheel delta. A standard notch of 120 moves 30 pixels.
        // Subtracting makes a forward (positive) turn scroll up.
        MainScreen_Scroller.ScrollToVerticalOffset(MainScreen_Scroller.VerticalOffset - e.Delta * 0.25);
    }

    /// <summary>
    /// Clears the selection in each form list the mouse is not over. Forms2 and Forms3 may be null
    /// and are checked. Forms1 is used directly.
    /// </summary>
    public void MouseDown(object sender, MouseButtonEventArgs e) {
        if (!TreeViewItem_Forms1.IsMouseOver) {
            ClearAllSelectedElements(TreeViewItem_Forms1);
        }
        if (TreeViewItem_Forms2 != null && !TreeViewItem_Forms2.IsMouseOver) {
            ClearAllSelectedElements(TreeViewItem_Forms2);
        }
        if (TreeViewItem_Forms3 != null && !TreeViewItem_Forms3.IsMouseOver) {
            ClearAllSelectedElements(TreeViewItem_Forms3);
        }
    }

    public void PopUpMenuClick(object sender, RoutedEventArgs e) {
        MenuItem currentMenuItem = sender as MenuItem;
        // Menu items built in CreatePopupMenuOnDeklaration carry their action in Name and the
        // message button in Tag. Handled stops the click from routing further.
        HandleMenuItemPressed(currentMenuItem.Name, (Button)currentMenuItem.Tag);
        UpdateCtrls();
        e.Handled = true;
    }

    /// <summary>
    /// A right-click cancels any drag in progress.
    /// </summary>
    private void DragWasInterrupted_RightClick(object sender, MouseButtonEventArgs e) {
        InterruptDrag();
    }

    /// <summary>
    /// A dependency property change, wired elsewhere, also cancels the drag.
    /// </summary>
    private void DragWasInterrupted(object sender, DependencyPropertyChangedEventArgs e) {
        InterruptDrag();
    }

    /// <summary>
    /// Removes each drag panel from the canvas before clearing the list, since the list is the only
    /// record of which panels were added. It also hides the insert marker and forgets the last
    /// valid drop target.
    /// </summary>
    private void InterruptDrag() {
        for (int i = 0; i < DragElements.Count; i++) {
            Canvas.Children.Remove(DragElements[i].stackPanel);
        }
        Dragging = false;
        DragElements.Clear();
        Inserter_Element.Visibility = Visibility.Hidden;
        Canvas.UpdateLayout();
        LastValidDraggingElement = null;
    }

    /// <summary>
    /// Records the button and the offset from the mouse to the button's top-left corner, so a
    /// dragged copy keeps the point where it was grabbed. Example: button at (100, 50) and mouse at
    /// (120, 60) give (-20, -10).
    /// </summary>
    private void StartDrag(object sender, MouseButtonEventArgs e) {
        CurrentDragButton = sender as Button;
        Point pos = e.GetPosition(Canvas);
        GeneralTransform relativePos = (CurrentDragButton as Button).TransformToAncestor(Canvas);
        var p = relativePos.Transform(new Point(0, 0));
        StartDragMousePosition = new Point(p.X - pos.X, p.Y - pos.Y);
        (Inserter_Element.Children[1] as System.Windows.Shapes.Path).Width = CurrentDragButton.ActualWidth;
        Dragging = true;
    }
}
