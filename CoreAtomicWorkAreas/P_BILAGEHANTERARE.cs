/*
 * Keeps the attachment manager's form trees and the surrounding interface in step with the form
 * model. It sets the context-panel buttons and label from the current tree selection, changes the
 * cursor during drag-and-drop, draws connector lines between tree nodes and rewrites element
 * labels. The tree roots TreeViewItem_Forms1/2/3 are shared state, each paired with TreeView1/2/3
 * and LineCanvas1/2/3, and most methods branch on which root a node belongs to. UpdateDragCursor
 * starts a recursive hit-test that reads CurrentDragButton and DragElements and writes
 * LastValidDraggingElement. UpdateLines computes a scroll offset per tree and recurses, calling
 * CreateLines, which builds each line from the Path_DefaultElement template. Positions come from
 * TransformToAncestor, so the trees must already be laid out.
 */
using System;
using System.Collections.Generic;

using CoreFormModel;
using CoreFormMode;
using CoreMainForm;
using CoreCommonTypes;
using CoreConversionManager;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Windows.Media.TextFormatting;
using System.Windows.Documents;
using System.Windows.Media.Effects;
using WinSkattMainClass;
using CoreSharedResources;
using CoreEventManager;
using CoreDataBase;
using CoreInfo;
using CommonWinSkattFunctions;

  public partial class P_BILAGEHANTERARE : WinSkattGeneralFormWorksheet
  {
    /// <summary>
    /// Updatera kontextpanelkontrollerna enligt de valda objekten i trädet
    /// </summary>
    public void UpdateContextPanels()
    {
      // Gathers the selected items of both form trees into one list; the third tree is not
      // searched. The list's count then picks one of the three button layouts below.
      List<TreeViewItem> selectedItems = new List<TreeViewItem>();
      GetSelectedElements(TreeViewItem_Forms1, ref selectedItems);
      GetSelectedElements(TreeViewItem_Forms2, ref selectedItems);

      List<Form> selectedForms = new List<Form>();
      // Computed once before the branches because all three set the two "print marked" buttons
      // (indices 13 and 14) from it.
      bool printFormIsSat = CheckIfMarkedToPrintIsSat();
      bool SpecialUserProfile = false;
      // SpecialUserProfile is true when either form lookup succeeds, the second one using the
      // first mult number of its form. In every branch its only effect is to hide the SIE import
      // button at index 15.
      if (WinSkattMain.Instance.AnyForm.FormExist(203, 1) || WinSkattMain.Instance.AnyForm.FormExist(604, WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(604)))
      {
        SpecialUserProfile = true;
      }

      if (selectedItems.Count == 1)
      {
        Form curForm = GetElementObject(GetButton(selectedItems[0])).Form;
        string extraLabel = "";
        selectedForms.Add(curForm);
        // The names and the visibility flags are matched by position, so both arrays must keep the
        // same sixteen entries in the same order: index 1 is New, 2 is Del, 5 is RemoveLink, 13
        // and 14 are the marked-print buttons and 15 is the SIE import.
        string[] buttonNames = new string[] { "rbFormManager_Element_GoTo", 
                                              "rbFormManager_Element_New", 
                                              "rbFormManager_Elements_Del", 
                                              "rbFormManager_Elements_MarkDone", 
                                              "rbFormManager_Elements_MarkPrint", 
                                              "rbFormManager_Elements_RemoveLink", 
                                              "rbFormManager_Elements_UnMarkDone", 
                                              "rbFormManager_Elements_UnMarkPrint",
                                              "rpbFormManager_Elements_Mark",
                                              "rbAngra_Bilagehanterare",
                                              "rbGorOm_Bilagehanterare",
                                              "rbFormManager_Print_Selected",
                                              "rbFormManager_Print_Selected_PDF",
                                              "rbFormManager_Print_Marked",
                                              "rbFormManager_Print_Marked_PDF",
                                              "rbContextImportSIE2"};
        // These are defaults for a single selection. Entries 1, 2, 5, 13, 14 and 15 are
        // overwritten just below.
        bool[] buttonVisibilities = new bool[] { true, false, false, true, true, false, true, true, true, false, false, true, true, false, false, false };
        // New, Del and RemoveLink are hidden when mainForm is true. New is cleared again when
        // IsMultiple is false, so it shows only when mainForm is false and IsMultiple is true.
        buttonVisibilities[1] = (mainForm) ? false : true;
        buttonVisibilities[2] = (mainForm) ? false : true;
        buttonVisibilities[5] = (mainForm) ? false : true;
        buttonVisibilities[13] = printFormIsSat;
        buttonVisibilities[14] = printFormIsSat;
        buttonVisibilities[15] = (SpecialUserProfile) ? false : true;
        if (!IsMultiple) { buttonVisibilities[1] = false; }
        WinSkattMain.Instance.UpdateContextPanelButtonsVisibility(buttonNames, buttonVisibilities);
        // A numeric suffix is added only when the form has more than one mult. A form with a
        // single instance gets no suffix.
        if (WinSkattMain.Instance.FormModel.GetNoOfFormMults(curForm.FormNo) > 1)
        {
          long numOfElement = 0;
          long curMult = FormModel.GetFirstMultNo(curForm.FormNo);
          // Counts the position of the selected mult in the form's mult chain, where 0 ends the
          // chain. With mults 3, 7 and 9 and curForm.MultNo 7, the count goes 1 then 2, the loop
          // breaks, and the suffix becomes " - 2". If the mult is never found, the count ends at
          // the chain's length.
          while (curMult != 0)
          {
            numOfElement++;
            if (curMult == curForm.MultNo) { break; }
            curMult = FormModel.GetNextMultNo(curForm.FormNo, curMult);
          }
          extraLabel = " - " + numOfElement.ToString();
        }
        // The label is the general panel name, a dash, the form's visual name and then the
        // optional position suffix.
        WinSkattMain.Instance.UpdateContextPanelLabel(ApplicationInfo.FormInfo.GetGeneralFormContextPanelName(1) + "-" + ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName(curForm.FormNo)) + extraLabel);
        WinSkattMain.Instance.UpdateContextPanelButtonLabel(selectedForms);
      }
      else if (selectedItems.Count > 1)
      {
        string[] buttonNames = new string[] { "rbFormManager_Element_GoTo", 
                                              "rbFormManager_Element_New", 
                                              "rbFormManager_Elements_Del", 
                                              "rbFormManager_Elements_MarkDone", 
                                              "rbFormManager_Elements_MarkPrint", 
                                              "rbFormManager_Elements_RemoveLink", 
                                              "rbFormManager_Elements_UnMarkDone", 
                                              "rbFormManager_Elements_UnMarkPrint",
                                              "rpbFormManager_Elements_Mark",
                                              "rbAngra_Bilagehanterare",
                                              "rbGorOm_Bilagehanterare",
                                              "rbFormManager_Print_Selected",
                                              "rbFormManager_Print_Selected_PDF",
                                              "rbFormManager_Print_Marked",
                                              "rbFormManager_Print_Marked_PDF",
                                              "rbContextImportSIE2"};
        // With several items selected, GoTo and New start false and nothing overrides them, so
        // they never appear for a multi-selection. Del and RemoveLink still follow mainForm.
        bool[] buttonVisibilities = new bool[] { false, false, false, true, true, false, true, true, true, false, false, true, true, false, false, false };
        buttonVisibilities[2] = (mainForm) ? false : true;
        buttonVisibilities[5] = (mainForm) ? false : true;
        buttonVisibilities[13] = printFormIsSat;
        buttonVisibilities[14] = printFormIsSat;
        buttonVisibilities[15] = (SpecialUserProfile) ? false : true;
        // Every selected item contributes its form, in selection order, so the button labels can
        // reflect the whole selection.
        for (int i = 0; i < selectedItems.Count; i++)
        {
          selectedForms.Add(GetElementObject(GetButton(selectedItems[i])).Form);
        }
        WinSkattMain.Instance.UpdateContextPanelButtonLabel(selectedForms);
        WinSkattMain.Instance.UpdateContextPanelButtonsVisibility(buttonNames, buttonVisibilities);
        WinSkattMain.Instance.UpdateContextPanelLabel(ApplicationInfo.FormInfo.GetGeneralFormContextPanelName(1));
      }
      else if (selectedItems.Count == 0)
      {
        string[] buttonNames = new string[] { "rbFormManager_Element_GoTo", 
                                              "rbFormManager_Element_New", 
                                              "rbFormManager_Elements_Del", 
                                              "rbFormManager_Elements_MarkDone", 
                                              "rbFormManager_Elements_MarkPrint", 
                                              "rbFormManager_Elements_RemoveLink", 
                                              "rbFormManager_Elements_UnMarkDone", 
                                              "rbFormManager_Elements_UnMarkPrint",
                                              "rpbFormManager_Elements_Mark",
                                              "rbAngra_Bilagehanterare",
                                              "rbGorOm_Bilagehanterare",
                                              "rbFormManager_Print_Selected",
                                              "rbFormManager_Print_Selected_PDF",
                                              "rbFormManager_Print_Marked",
                                              "rbFormManager_Print_Marked_PDF",
                                              "rbContextImportSIE2"};
        // A new bool array starts all false, so with nothing selected every button is hidden
        // except the three set below.
        bool[] buttonVisibilities = new bool[16];
        buttonVisibilities[13] = printFormIsSat;
        buttonVisibilities[14] = printFormIsSat;
        buttonVisibilities[15] = (SpecialUserProfile) ? false : true;

        WinSkattMain.Instance.UpdateContextPanelButtonsVisibility(buttonNames, buttonVisibilities);
        WinSkattMain.Instance.UpdateContextPanelLabel(ApplicationInfo.FormInfo.GetGeneralFormContextPanelName(1));
      }
    }

    /// <summary>
    /// Kollar bilagehanterarens alla element för om de innehåller blanketter som ska skrivas ut och ska lämnas elektroniskt.
    /// Explicit för de trädruteer som finns
    /// </summary>
    private bool CheckIfMarkedToPrintIsSat()
    {
      // Both trees are evaluated before the results are combined. A missing second tree simply
      // yields false through the null check in the overload.
      bool printFormIsSat1 = CheckIfMarkedToPrintIsSat(TreeViewItem_Forms1);
      bool printFormIsSat2 = CheckIfMarkedToPrintIsSat(TreeViewItem_Forms2);
      if (printFormIsSat1 || printFormIsSat2)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Rekurrerande metoden för att kolla alla element igenom
    /// </summary>
    private bool CheckIfMarkedToPrintIsSat(TreeViewItem treeViewItem)
    {
      // A null root, such as an absent second tree, counts as having nothing marked.
      if (treeViewItem == null) { return false; }
      // Walks the logical Items rather than generated containers, so collapsed nodes are also
      // checked. The root itself is not tested; its children and three further levels below are,
      // and anything deeper is not reached.
      for (int i = 0; i < treeViewItem.Items.Count; i++)
      {
        TreeViewItem child = treeViewItem.Items[i] as TreeViewItem;
        if (child != null)
        {
          Form curElementForm = GetElementObject(GetButton(child)).Form;
          // A node matches when its form's serie is 1 and the main window reports it as set to
          // print. The first match ends the whole search with true.
          if (ApplicationInfo.FormInfo.GetSerie(curElementForm.FormNo) == 1 && WinSkattMain.Instance.GetPrintForm(curElementForm.FormNo, curElementForm.EnclNoInternal))
          {
            return true;
          }
          for (int j = 0; j < child.Items.Count; j++)
          {
            TreeViewItem childOne = child.Items[j] as TreeViewItem;
            if (childOne != null)
            {
              curElementForm = GetElementObject(GetButton(childOne)).Form;
              if (ApplicationInfo.FormInfo.GetSerie(curElementForm.FormNo) == 1 && WinSkattMain.Instance.GetPrintForm(curElementForm.FormNo, curElementForm.EnclNoInternal))
              {
                return true;
              }
              for (int k = 0; k < childOne.Items.Count; k++)
              {
                TreeViewItem childTwo = childOne.Items[k] as TreeViewItem;
                if (childTwo != null)
                {
                  curElementForm = GetElementObject(GetButton(childTwo)).Form;
                  if (ApplicationInfo.FormInfo.GetSerie(curElementForm.FormNo) == 1 && WinSkattMain.Instance.GetPrintForm(curElementForm.FormNo, curElementForm.EnclNoInternal))
                  {
                    return true;
                  }
                  for (int l = 0; l < childTwo.Items.Count; l++)
                  {
                    TreeViewItem childThree = childTwo.Items[l] as TreeViewItem;
                    if (childThree != null)
                    {
                      curElementForm = GetElementObject(GetButton(childThree)).Form;
                      if (ApplicationInfo.FormInfo.GetSerie(curElementForm.FormNo) == 1 && WinSkattMain.Instance.GetPrintForm(curElementForm.FormNo, curElementForm.EnclNoInternal))
                      {
                        return true;
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Metod för att kolla elementen när dessa ska flyttas med drag-and-drop
    /// </summary>
    /// <param name="cursorPoint"></param>
    public void UpdateDragCursor(Point cursorPoint)
    {
      // Cursor code: 0 gives the arrow, 1 the hand (a valid drop target), and any other value the
      // "no" cursor. Hit-tests further down the tree set it.
      int changeCursor = 0;
      // When no drag is active, the code stays 0, so the cursor is reset to the arrow.
      if (Dragging)
      {
        bool canMoveToElement = false;
        // Hit-tests each tree's bounds in canvas coordinates with strict inequalities, so a point
        // exactly on an edge is outside. Only trees under the cursor are searched. The first tree
        // is used without a null check, unlike the other two.
        GeneralTransform ownerTrans = TreeViewItem_Forms1.TransformToAncestor(base.Canvas);
        Point ownerPoint = ownerTrans.Transform(new Point(0, 0));
        if (ownerPoint.X < cursorPoint.X && ownerPoint.X + TreeViewItem_Forms1.ActualWidth > cursorPoint.X
          && ownerPoint.Y < cursorPoint.Y && ownerPoint.Y + TreeViewItem_Forms1.ActualHeight > cursorPoint.Y)
        {
          UpdateDragCursorElement(TreeViewItem_Forms1, cursorPoint, ref changeCursor, ref canMoveToElement);
        }
        if (TreeViewItem_Forms2 != null)
        {
          ownerTrans = TreeViewItem_Forms2.TransformToAncestor(base.Canvas);
          ownerPoint = ownerTrans.Transform(new Point(0, 0));
          if (ownerPoint.X < cursorPoint.X && ownerPoint.X + TreeViewItem_Forms2.ActualWidth > cursorPoint.X
            && ownerPoint.Y < cursorPoint.Y && ownerPoint.Y + TreeViewItem_Forms2.ActualHeight > cursorPoint.Y)
          {
            UpdateDragCursorElement(TreeViewItem_Forms2, cursorPoint, ref changeCursor, ref canMoveToElement);
          }
        }
        if (TreeViewItem_Forms3 != null)
        {
          ownerTrans = TreeViewItem_Forms3.TransformToAncestor(base.Canvas);
          ownerPoint = ownerTrans.Transform(new Point(0, 0));
          if (ownerPoint.X < cursorPoint.X && ownerPoint.X + TreeViewItem_Forms3.ActualWidth > cursorPoint.X
          && ownerPoint.Y < cursorPoint.Y && ownerPoint.Y + TreeViewItem_Forms3.ActualHeight > cursorPoint.Y)
          {
            UpdateDragCursorElement(TreeViewItem_Forms3, cursorPoint, ref changeCursor, ref canMoveToElement);
          }
        }
        // Shows the insert marker when a valid target was found. Otherwise
        // LastValidDraggingElement is cleared so a target from an earlier cursor position is not
        // kept.
        if (canMoveToElement)
        {
          Inserter_Element.Visibility = Visibility.Visible;
        }
        else
        {
          LastValidDraggingElement = null;
        }
      }
      if (changeCursor == 0)
      {
        if (Mouse.OverrideCursor != Cursors.Arrow) { Mouse.SetCursor(Cursors.Arrow); }
      }
      else if (changeCursor == 1)
      {
        if (Mouse.OverrideCursor != Cursors.Hand) { Mouse.SetCursor(Cursors.Hand); }
      }
      else
      {
        if (Mouse.OverrideCursor != Cursors.No) { Mouse.SetCursor(Cursors.No); }
      }
    }

    /// <summary>
    /// Metod för att rekurrerande kolla de olika elementens position och giltighet under drag-and-drop
    /// </summary>
    /// <param name="cursorPoint"></param>
    private void UpdateDragCursorElement(TreeViewItem treeViewItem, Point cursorPoint, ref int changeCursor, ref bool canMoveToElement)
    {
      // Root nodes use a Button directly as their header, while other nodes wrap the button in a
      // StackPanel (see the last branch). Each root therefore needs its own cast.
      if (treeViewItem == TreeViewItem_Forms1)
      {
        // Besides the point-in-rectangle test, the header must start above the canvas bottom,
        // which excludes headers lying below the visible area. Dropping onto the first root is
        // always refused.
        GeneralTransform curElementTransform = ((Button)TreeViewItem_Forms1.Header).TransformToAncestor(base.Canvas);
        Point curElementPoint = curElementTransform.Transform(new Point(0, 0));
        if (curElementPoint.Y < base.Canvas.ActualHeight && cursorPoint.X > curElementPoint.X && cursorPoint.X < curElementPoint.X + ((Button)TreeViewItem_Forms1.Header).ActualWidth
          && cursorPoint.Y > curElementPoint.Y && cursorPoint.Y < curElementPoint.Y + ((Button)TreeViewItem_Forms1.Header).ActualHeight)
        {
          //Within this element, check validity
          changeCursor = 2;
          canMoveToElement = false;
          return;
        }
      }
      else if (treeViewItem == TreeViewItem_Forms2)
      {
        // Dropping onto the second root is refused when the dragged button's form is a main form
        // and accepted otherwise. This branch does not record LastValidDraggingElement.
        GeneralTransform curElementTransform = ((Button)TreeViewItem_Forms2.Header).TransformToAncestor(base.Canvas);
        Point curElementPoint = curElementTransform.Transform(new Point(0, 0));
        if (curElementPoint.Y < base.Canvas.ActualHeight && cursorPoint.X > curElementPoint.X && cursorPoint.X < curElementPoint.X + ((Button)TreeViewItem_Forms2.Header).ActualWidth
          && cursorPoint.Y > curElementPoint.Y && cursorPoint.Y < curElementPoint.Y + ((Button)TreeViewItem_Forms2.Header).ActualHeight)
        {
          //Within this element, check validity
          if (ApplicationInfo.FormInfo.IsMainForm(GetElementObject(CurrentDragButton).Form.FormNo))
          {
            changeCursor = 2;
            canMoveToElement = false;
            return;
          }
          else
          {
            changeCursor = 1;
            canMoveToElement = true;
            return;
          }
        }
      }
      else if (treeViewItem == TreeViewItem_Forms3)
      {
        // Dropping onto the third root is always refused, in the same way as the first root.
        GeneralTransform curElementTransform = ((Button)TreeViewItem_Forms3.Header).TransformToAncestor(base.Canvas);
        Point curElementPoint = curElementTransform.Transform(new Point(0, 0));
        if (curElementPoint.Y < base.Canvas.ActualHeight && cursorPoint.X > curElementPoint.X && cursorPoint.X < curElementPoint.X + ((Button)TreeViewItem_Forms3.Header).ActualWidth
          && cursorPoint.Y > curElementPoint.Y && cursorPoint.Y < curElementPoint.Y + ((Button)TreeViewItem_Forms3.Header).ActualHeight)
        {
          //Within this element, check validity
          changeCursor = 2;
          canMoveToElement = false;
          return;
        }
      }
      else
      {
        // Non-root header: the first child of the header StackPanel is the button, and GetButton
        // supplies its size.
        GeneralTransform curElementTransform = ((Button)((StackPanel)treeViewItem.Header).Children[0]).TransformToAncestor(base.Canvas);
        Point curElementPoint = curElementTransform.Transform(new Point(0, 0));
        if (curElementPoint.Y < base.Canvas.ActualHeight && cursorPoint.X > curElementPoint.X && cursorPoint.X < curElementPoint.X + GetButton(treeViewItem).ActualWidth
          && cursorPoint.Y > curElementPoint.Y && cursorPoint.Y < curElementPoint.Y + GetButton(treeViewItem).ActualHeight)
        {
          //Within this element, check validity
          changeCursor = 2;
          canMoveToElement = false;
          //check so this element can be this elements child
          for (int i = 0; i < DragElements.Count; i++)
          {
            // Each dragged button's tree item is reached through button, then StackPanel, then
            // TreeViewItem. The target becomes valid and is remembered as soon as one dragged
            // element may be its child; if none may, the cursor stays at "no".
            if (GetCanBeChild((TreeViewItem)((StackPanel)DragElements[i].realbutton.Parent).Parent, treeViewItem))
            {
              changeCursor = 1;
              LastValidDraggingElement = treeViewItem;
              canMoveToElement = true;
              return;
            }
          }
          return;
        }
      }
      // Only expanded nodes are searched further, and only when the cursor missed this node's
      // header. ContainerFromIndex returns null for items whose containers are not generated yet,
      // and those are skipped.
      if (treeViewItem.IsExpanded)
      {
        int childrenCount = treeViewItem.Items.Count;
        for (int i = 0; i < childrenCount; i++)
        {
          TreeViewItem childElement = treeViewItem.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
          if (childElement != null)
          {
            UpdateDragCursorElement(childElement, cursorPoint, ref changeCursor, ref canMoveToElement);
          }
        }
      }

    }

    /// <summary>
    /// Metod för att uppdatera förbindningslinjerna mellan de olika elementen i trädet
    /// </summary>
    public void UpdateLines()
    {
      // The offset is the startup position of the first element minus the root's current position.
      // For example, a startup offset of (10, 20) and a root now at (10, -30) give (0, 50), so
      // lines follow the tree when it moves.
      GeneralTransform root1Trans = TreeViewItem_Forms1.TransformToAncestor(TreeView1);
      Point root1Point = root1Trans.Transform(new Point(0, 0));
      Point offset11 = new Point();
      offset11.X = StartupFirstElementOffset1.X - root1Point.X;
      offset11.Y = StartupFirstElementOffset1.Y - root1Point.Y;
      // The root itself is passed as helpTree, and it is carried unchanged through the recursion.
      UpdateLines(TreeViewItem_Forms1, offset11, TreeViewItem_Forms1);

      // Tree 2 has lines only on the first tab (FLIK1). TreeView2 may not hold that root
      // in other types.
      if (BilagehanterareType == Type.FLIK1)
      {
        GeneralTransform root2Trans = TreeViewItem_Forms2.TransformToAncestor(TreeView2);
        Point root2Point = root2Trans.Transform(new Point(0, 0));
        Point offset12 = new Point();
        offset12.X = StartupFirstElementOffset2.X - root2Point.X;
        offset12.Y = StartupFirstElementOffset2.Y - root2Point.Y;
        UpdateLines(TreeViewItem_Forms2, offset12, TreeViewItem_Forms2);
      }
    }

    /// <summary>
    /// Rekurrerande metod för att flytta färdigt förberedda linjer till aktuell position i ruteerna (till Canvaset)
    /// </summary>
    /// <param name="rootElement"></param>
    /// <param name="offset"></param>
    /// <param name="helpTree"></param>
    private void UpdateLines(TreeViewItem rootElement, Point offset, TreeViewItem helpTree)
    {
      // helpTree tells descendant nodes which tree they belong to, so they are measured against
      // the same TreeView as their root. TransformToAncestor throws InvalidOperationException when
      // the TreeView is not an ancestor, and that ends this branch with no lines.
      GeneralTransform rootTrans = null;
      if (rootElement == TreeViewItem_Forms1 || helpTree == TreeViewItem_Forms1)
      {
        try
        {
          rootTrans = rootElement.TransformToAncestor(TreeView1);
        }
        catch (System.InvalidOperationException)
        {
          return;
        }
      }
      else if (rootElement == TreeViewItem_Forms2 || helpTree == TreeViewItem_Forms2)
      {
        try
        {
          rootTrans = rootElement.TransformToAncestor(TreeView2);
        }
        catch (System.InvalidOperationException)
        {
          return;
        }
      }
      else if (rootElement == TreeViewItem_Forms3)
      {
        rootTrans = rootElement.TransformToAncestor(TreeView3);
      }
      else if (CheckLinkedForms(GetElementObject(GetButton(rootElement)).Form))
      {
        try
        {
          rootTrans = rootElement.TransformToAncestor(TreeView1);
        }
        catch (System.InvalidOperationException)
        {
          return;
        }
      }
      else
      {
        rootTrans = rootElement.TransformToAncestor(TreeView2);
      }
      // OuterLineTranslate shifts the parent's anchor point, which is its top-left corner, to
      // where its lines should start.
      Point rootPoint = rootTrans.Transform(new Point(0, 0));
      rootPoint.X += OuterLineTranslate.X;
      rootPoint.Y += OuterLineTranslate.Y;

      // Lines are drawn only under expanded nodes that have children. The children are cast
      // directly, because the Items of these nodes are TreeViewItem objects, and each expanded
      // child with items is handled recursively.
      if (rootElement.IsExpanded && rootElement.Items.Count > 0)
      {
        CreateLines(rootPoint, rootElement, offset, helpTree);
        for (int i = 0; i < rootElement.Items.Count; i++)
        {
          TreeViewItem child = (TreeViewItem)rootElement.Items[i];
          if (child.IsExpanded && child.Items.Count > 0)
          {
            UpdateLines(child, offset, helpTree);
          }
        }
      }
    }

    /// <summary>
    /// Metod för set skapa linjerna som syns i TreeView-trädet i bilagehanteraren
    /// </summary>
    /// <param name="parentPoint"></param>
    /// <param name="parentElement"></param>
    /// <param name="offset"></param>
    private void CreateLines(Point parentPoint, TreeViewItem parentElement, Point offset, TreeViewItem helpTree)
    {
      // First the vertical trunk is built, running from the parent down to its last child. Then
      // one horizontal branch is built per child.
      Path newRootLine = CreateNewLine();

      bool isLeftSideTree = false;
      GeneralTransform lastChildTransform = null;

      if (parentElement == TreeViewItem_Forms1 || helpTree == TreeViewItem_Forms1)
      {
        try
        {
          // The last item exists because UpdateLines calls this method only when Items.Count is
          // above 0. A failed transform stops the method before any line is added.
          lastChildTransform = ((TreeViewItem)parentElement.Items[parentElement.Items.Count - 1]).TransformToAncestor(TreeView1);
        }
        catch (System.InvalidOperationException)
        {
          return;
        }
        isLeftSideTree = true;
      }
      else if (parentElement == TreeViewItem_Forms2 || helpTree == TreeViewItem_Forms2)
      {
        try
        {
          lastChildTransform = ((TreeViewItem)parentElement.Items[parentElement.Items.Count - 1]).TransformToAncestor(TreeView2);
        }
        catch (System.InvalidOperationException)
        {
          return;
        }
        isLeftSideTree = false;
      }
      else if (parentElement == TreeViewItem_Forms3)
      {
        try
        {
          lastChildTransform = ((TreeViewItem)parentElement.Items[parentElement.Items.Count - 1]).TransformToAncestor(TreeView3);
        }
        catch (System.InvalidOperationException)
        {
          return;
        }
      }
      else if (CheckLinkedForms(GetElementObject(GetButton(parentElement)).Form))
      {
        try
        {
          lastChildTransform = ((TreeViewItem)parentElement.Items[parentElement.Items.Count - 1]).TransformToAncestor(TreeView1);
        }
        catch (System.InvalidOperationException)
        {
          return;
        }
        isLeftSideTree = true;
      }
      else
      {
        try
        {
          lastChildTransform = ((TreeViewItem)parentElement.Items[parentElement.Items.Count - 1]).TransformToAncestor(TreeView2);
        }
        catch (System.InvalidOperationException)
        {
          return;
        }
        isLeftSideTree = false;
      }
      // InnerLineTranslate moves the child's top-left corner to the point where its branch meets
      // it.
      Point lastChildPoint = lastChildTransform.Transform(new Point(0, 0));
      lastChildPoint.X += InnerLineTranslate.X;
      lastChildPoint.Y += InnerLineTranslate.Y;

      //uppdatera första/rotlinjen
      newRootLine.Width = newRootLine.StrokeThickness;
      lastChildPoint.X -= (newRootLine.Width * 0.5);
      // The trunk is one stroke wide and reaches half a stroke past the last child's anchor. With
      // stroke 2, parent Y 10 and last child Y 50, the height is 50 - 10 + 1 = 41.
      newRootLine.Height = lastChildPoint.Y - parentPoint.Y + (newRootLine.Width * 0.5);
      // The third root is tested first because isLeftSideTree stays false for it, which would
      // otherwise send its lines to LineCanvas2.
      if (parentElement == TreeViewItem_Forms3)
      {
        LineCanvas3.Children.Add(newRootLine);
        Canvas.SetLeft(newRootLine, parentPoint.X + offset.X);
        Canvas.SetTop(newRootLine, parentPoint.Y + offset.Y);
        // Adding, positioning, removing and then adding again leaves the line as the canvas's last
        // child, with its position already set.
        LineCanvas3.Children.Remove(newRootLine);
        LineCanvas3.Children.Add(newRootLine);
      }
      else if (isLeftSideTree)
      {
        LineCanvas1.Children.Add(newRootLine);
        Canvas.SetLeft(newRootLine, parentPoint.X + offset.X);
        Canvas.SetTop(newRootLine, parentPoint.Y + offset.Y);
        LineCanvas1.Children.Remove(newRootLine);
        LineCanvas1.Children.Add(newRootLine);
      }
      else if (!isLeftSideTree)
      {
        LineCanvas2.Children.Add(newRootLine);
        Canvas.SetLeft(newRootLine, parentPoint.X + offset.X);
        Canvas.SetTop(newRootLine, parentPoint.Y + offset.Y);
        LineCanvas2.Children.Remove(newRootLine);
        LineCanvas2.Children.Add(newRootLine);
      }

      // Each child's position is measured against the same TreeView that was chosen for the trunk.
      for (int i = 0; i < parentElement.Items.Count; i++)
      {
        if (parentElement == TreeViewItem_Forms3)
        {
          lastChildTransform = ((TreeViewItem)parentElement.Items[i]).TransformToAncestor(TreeView3);
        }
        else if (isLeftSideTree)
        {
          lastChildTransform = ((TreeViewItem)parentElement.Items[i]).TransformToAncestor(TreeView1);
        }
        else if (!isLeftSideTree)
        {
          lastChildTransform = ((TreeViewItem)parentElement.Items[i]).TransformToAncestor(TreeView2);
        }
        lastChildPoint = lastChildTransform.Transform(new Point(0, 0));
        lastChildPoint.X += InnerLineTranslate.X;
        lastChildPoint.Y += InnerLineTranslate.Y;

        newRootLine = CreateNewLine();
        // A branch runs horizontally from the parent's X to the child's anchor and is centred on
        // the child's Y. With parent X 5, child X 25 and stroke 2, the width is 20, the left edge
        // is 25 - 20 = 5, and the top is the child's Y minus 1.
        newRootLine.Width = lastChildPoint.X - parentPoint.X;
        newRootLine.Height = newRootLine.StrokeThickness;
        lastChildPoint.X -= newRootLine.Width;
        lastChildPoint.Y -= (newRootLine.Height * 0.5);

        if (parentElement == TreeViewItem_Forms3)
        {
          LineCanvas3.Children.Add(newRootLine);
          Canvas.SetLeft(newRootLine, lastChildPoint.X + offset.X);
          Canvas.SetTop(newRootLine, lastChildPoint.Y + offset.Y);
          LineCanvas3.Children.Remove(newRootLine);
          LineCanvas3.Children.Add(newRootLine);
        }
        else if (isLeftSideTree)
        {
          LineCanvas1.Children.Add(newRootLine);
          Canvas.SetLeft(newRootLine, lastChildPoint.X + offset.X);
          Canvas.SetTop(newRootLine, lastChildPoint.Y + offset.Y);
          LineCanvas1.Children.Remove(newRootLine);
          LineCanvas1.Children.Add(newRootLine);
        }
        else if (!isLeftSideTree)
        {
          LineCanvas2.Children.Add(newRootLine);
          Canvas.SetLeft(newRootLine, lastChildPoint.X + offset.X);
          Canvas.SetTop(newRootLine, lastChildPoint.Y + offset.Y);
          LineCanvas2.Children.Remove(newRootLine);
          LineCanvas2.Children.Add(newRootLine);
        }
      }
    }

    /// <summary>
    /// Metod för att skapa nya linjer för TreeView-metoden
    /// </summary>
    private Path CreateNewLine()
    {
      // Copies the look of the template Path. Data is assigned by reference, so every line shares
      // the template's geometry object.
      Path newLine = new Path();
      newLine.Data = Path_DefaultElement.Data;
      newLine.Fill = Path_DefaultElement.Fill;
      newLine.Stretch = Path_DefaultElement.Stretch;
      newLine.Stroke = Path_DefaultElement.Stroke;
      newLine.StrokeThickness = Path_DefaultElement.StrokeThickness;
      newLine.StrokeEndLineCap = Path_DefaultElement.StrokeEndLineCap;
      newLine.StrokeStartLineCap = Path_DefaultElement.StrokeStartLineCap;
      // A ZIndex of -1 places the line behind canvas children left at the default of 0.
      newLine.SetValue(Panel.ZIndexProperty, -1);

      return newLine;
    }

    /// <summary>
    /// Metod för att uppdatera positionen av ett element i bilagehanteraren
    /// </summary>
    /// <param name="element"></param>
    private void UpdateElementSortValue(TreeViewItem element)
    {
      //Hämta huvudinformationen
      Form form = GetElementObject(GetButton(element)).Form;
      // Rebuilds the label of the element's button rather than a sort key. The text is the visual
      // name, a position suffix and the text from GetNameFromForm, written into the first
      // TextBlock of the button's StackPanel content.
      string elementName = ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName(GetElementObject(GetButton(element)).Form.FormNo));
      //Beräkna numret för aktuell blankett bland alla med samma namn
      long numOfElement = 0;
      // The element's position in the mult chain is counted as in UpdateContextPanels, but the
      // suffix is left off when the position is 1. With mults 4 and 8 and MultNo 8, the label gets
      // " - 2", while the first instance gets no suffix even when others exist.
      long curMult = FormModel.GetFirstMultNo(form.FormNo);
      while (curMult != 0)
      {
        numOfElement++;
        if (curMult == form.MultNo) { break; }
        curMult = FormModel.GetNextMultNo(form.FormNo, curMult);
      }
      //Lägg till numret om blanketten inte är första av sin sort
      elementName = (numOfElement == 1) ? elementName : elementName + " - " + numOfElement.ToString();
      //Ta reda på alla ändringar i blanketten
      string labelText = elementName + GetNameFromForm(form.FormNo, form.MultNo, FormModel);
      //Skapa ändringen i label för knappen
      ((TextBlock)((StackPanel)GetButton(element).Content).Children[0]).Text = labelText;
    }
  }
