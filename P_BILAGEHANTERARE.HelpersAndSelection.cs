/*
 * Supports a form-manager worksheet split into two tabs (FLIK1 and FLIK2, held in the static
 * BilagehanterareType). It reads a display name from a form's first page and decides, by form
 * number and by following form links, which forms belong to the current tab. It also keeps a
 * selection over trees of TreeViewItems rooted at TreeViewItem_Forms1 and TreeViewItem_Forms2,
 * where each item's header is a StackPanel whose first child is a Button tagged with an
 * ElementObject. Selection is stored in both the button (Background, Uid) and the ElementObject's
 * Is_Selected flag, and the selection methods call UpdateContextPanels afterwards.
 * UpdateCanvasHeight sizes the canvases from the bottom of the last visible tree item.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using CoreCommonTypes;
using CommonWinSkattFunctions;
using WinSkattMainClass;
using CoreFormModel;
using CoreInfo;

using Form = CoreFormModel.Form;
using Page = CoreFormModel.Page;

public partial class P_BILAGEHANTERARE : WinSkattGeneralFormWorksheet
{
    #region help methods

    /// <summary>
    /// Picks which first-page field holds the name from the form number; for example, form 205
    /// reads field 5 and form 228 reads field 180. A name X comes back as a leading space followed
    /// by X in double quotes, while an unlisted form number or an empty field gives "".
    /// </summary>
    public static string GetNameFromForm(long formNo, long multNo, FormModel model)
    {
        string name = "";

        Form form = model.GetForm(formNo, multNo);
        Page firstPage = form.GetPage(form.GetFirstPageNo());

        switch (formNo)
        {
            case 500:
            case 525:
            case 526:
            case 585:
                name = firstPage.GetField(2).GetCurrent().Text;
                break;
            case 115:
            case 180:
            case 196:
            case 197:
            case 200:
            case 206:
            case 225:
            case 540:
            case 542:
            case 620:
            case 647:
                name = firstPage.GetField(3).GetCurrent().Text;
                break;
            case 207:
            case 270:
            case 272:
            case 335:
            case 555:
            case 590:
                name = firstPage.GetField(4).GetCurrent().Text;
                break;
            case 205:
                name = firstPage.GetField(5).GetCurrent().Text;
                break;
            case 181:
            case 195:
                name = firstPage.GetField(6).GetCurrent().Text;
                break;
            case 330:
            case 505:
            case 510:
            case 515:
                name = firstPage.GetField(8).GetCurrent().Text;
                break;
            case 420:
            case 421:
            case 423:
            case 424:
                name = firstPage.GetField(10).GetCurrent().Text;
                break;
            case 430:
            case 440:
                name = firstPage.GetField(16).GetCurrent().Text;
                break;
            case 245:
                name = firstPage.GetField(20).GetCurrent().Text;
                break;
            case 187:
            case 188:
            case 354:
                name = firstPage.GetField(22).GetCurrent().Text;
                break;
            case 228:
                name = firstPage.GetField(180).GetCurrent().Text;
                break;
        }

        // Only a non-empty name gets the space and quotes, so the result can be appended straight
        // after other text.
        if (name.Length != 0)
        {
            return " " + '"' + name + '"';
        }

        return "";
    }

    /// <summary>
    /// Decides whether a form belongs to the current tab. In FLIK1 a main form counts, and in FLIK2
    /// forms 410, 412 and 418 count. Any other form is judged by the form its link points to,
    /// checked the same way, recursively up the chain. A null form, a form without a link, or a
    /// link whose target isn't found gives false.
    /// </summary>
    public static bool CheckLinkedForms(Form form)
    {
        if (form == null)
        {
            return false;
        }
        else if (ApplicationInfo.FormInfo.IsMainForm(form.FormNo) && BilagehanterareType == Type.FLIK1)
        {
            return true;
        }
        else if (BilagehanterareType == Type.FLIK2 && (form.FormNo == 410 || form.FormNo == 412 || form.FormNo == 418))
        {
            return true;
        }
        else if (form.HasLink())
        {
            // A link has the form "formNo-enclNoInternal": the first part gives the form number and
            // its series, the second the internal enclosure number.
            string[] link = form.Link.Split('-');
            // The second part of the link, parsed as a number, is the internal enclosure number of
            // the target form.
            long enclNoInternal = FormatString.StringToLong(link[1]);
            // The target is looked up by its internal enclosure number, the series of the linked
            // form number, and that form number.
            Form linkedForm = WinSkattMain.Instance.FormModel.GetFormEnclNoInternal(enclNoInternal, ApplicationInfo.FormInfo.GetSerie(FormatString.StringToLong(link[0])), FormatString.StringToLong(link[0]));

            if (linkedForm == null)
            {
                return false;
            }
            else if (ApplicationInfo.FormInfo.IsMainForm(linkedForm.FormNo) && BilagehanterareType == Type.FLIK1)
            {
                return true;
            }
            else if (BilagehanterareType == Type.FLIK2 && (form.FormNo == 410 || form.FormNo == 412 || form.FormNo == 418))
            {
                return true;
            }
            else
            {
                // Moves one step up the link chain; the recursion stops at a form that matches,
                // has no link, or points to a missing form.
                return CheckLinkedForms(linkedForm);
            }
        }

        return false;
    }

    /// <summary>
    /// Both tabs test the same list of form numbers with opposite results: FLIK1 takes every form
    /// except those listed, and FLIK2 takes only those listed. For example, 420 gives false in
    /// FLIK1 and true in FLIK2, and 500 gives the reverse. Any other tab type gives false.
    /// </summary>
    public static bool IncludeInFlik(long formNo)
    {
        if (BilagehanterareType == Type.FLIK1)
        {
            switch (formNo)
            {
                case 380:
                case 409:
                case 410:
                case 411:
                case 412:
                case 413:
                case 414:
                case 415:
                case 416:
                case 417:
                case 418:
                case 420:
                case 421:
                case 422:
                case 423:
                case 424:
                case 426:
                case 430:
                case 440:
                case 661:
                case 662:
                case 770:
                case 780:
                case 784:
                case 840:
                case 846:
                    return false;
                default:
                    return true;
            }
        }
        else if (BilagehanterareType == Type.FLIK2)
        {
            switch (formNo)
            {
                case 380:
                case 409:
                case 410:
                case 411:
                case 412:
                case 413:
                case 414:
                case 415:
                case 416:
                case 417:
                case 418:
                case 420:
                case 421:
                case 422:
                case 423:
                case 424:
                case 426:
                case 430:
                case 440:
                case 661:
                case 662:
                case 770:
                case 780:
                case 784:
                case 840:
                case 846:
                    return true;
                default:
                    return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Only form numbers 103, 226 and 211 are kept out of the form manager.
    /// </summary>
    public static bool IncludeInFormManager(long formNo)
    {
        return (formNo != 103 && formNo != 226 && formNo != 211);
    }

    #endregion

    /// <summary>
    /// Does nothing while FormNo is 0. The tree measured is TreeViewItem_Forms3 in FLIK1 and
    /// TreeViewItem_Forms1 in FLIK2.
    /// </summary>
    private void UpdateCanvasHeight()
    {
        if (FormNo == 0)
        {
            return;
        }

        TreeViewItem lastElement = null;

        TreeViewItem container = null;

        if (BilagehanterareType == Type.FLIK1)
        {
            container = TreeViewItem_Forms3;
        }
        else if (BilagehanterareType == Type.FLIK2)
        {
            container = TreeViewItem_Forms1;
        }

        // If the container is collapsed or empty, the container itself marks the bottom.
        GetLastVisibleElementOfParent(container, ref lastElement);

        if (lastElement == null)
        {
            lastElement = container;
        }

        // TransformToAncestor throws when the canvas is not a visual ancestor of the element, so
        // the method stops here instead.
        if (!MainScreen_Canvas.IsAncestorOf(lastElement))
        {
            return;
        }

        GeneralTransform gt = lastElement.TransformToAncestor(MainScreen_Canvas);
        Point p = gt.Transform(new Point(0, 0));

        // relative height from bottom to top of available forms
        MainScreen_Canvas.Height = Math.Max((p.Y + lastElement.ActualHeight) + resizeYOffset, resizeYMinimum);
        MainScreen_Canvas.Width = container.ActualWidth + Deklaration_Canvas.ActualWidth;
        // Updates the layout now, so the second transform below measures against the resized
        // canvas.
        MainScreen_Canvas.UpdateLayout();

        // Repeats the measurement against the outer Canvas, so it too is tall enough to reach the
        // last item.
        gt = lastElement.TransformToAncestor(Canvas);
        p = gt.Transform(new Point(0, 0));

        // absolute height from bottom to media root
        Canvas.Height = Math.Max((p.Y + lastElement.ActualHeight) + resizeYOffset, resizeYMinimum);
        Canvas.Width = container.ActualWidth + Deklaration_Canvas.ActualWidth;
        Canvas.UpdateLayout();
    }

    /// <summary>
    /// Moves each direct child whose form has a non-empty link under the element that
    /// FindElementByLink finds for that link within this item, inserting it first.
    /// </summary>
    private void UpdateConnections(TreeViewItem item)
    {
        if (item == null)
        {
            return;
        }

        for (int i = 0; i < item.Items.Count; i++)
        {
            TreeViewItem child = item.Items[i] as TreeViewItem;
            // Follows the header chain (StackPanel, its first child Button, that button's
            // ElementObject Tag) to read the form's link.
            if (((ElementObject)((Button)((StackPanel)child.Header).Children[0]).Tag).Form.Link.Length != 0)
            {
                RemoveElement(child);
                FindElementByLink(GetElementObject(GetButton(child)).Form.Link, item).Items.Insert(0, child);
                // Removing the child shifts later children down one index, so stepping back keeps
                // the item that moved into slot i from being skipped.
                i--;
            }

        }

        Canvas.UpdateLayout();
    }

    /// <summary>
    /// Items whose header is itself a Button are left uncoloured. Selecting paints Selected_Brush;
    /// deselecting paints Default_Brush. The Is_Selected flag and the "selected" Uid are changed
    /// only when the button's Tag is an ElementObject.
    /// </summary>
    public void SetElementSelected(TreeViewItem element, bool selected = true)
    {
        if (selected)
        {
            if (element.Header.GetType() != typeof(Button))
            {
                GetButton(element).Background = Selected_Brush;
                if (GetButton(element).Tag.GetType() == typeof(ElementObject))
                {
                    GetElementObject(GetButton(element)).Is_Selected = selected;
                    GetButton(element).Uid = "selected";
                }
            }
        }
        else
        {
            if (element.Header.GetType() != typeof(Button))
            {
                GetButton(element).Background = Default_Brush;
                if (GetButton(element).Tag.GetType() == typeof(ElementObject))
                {
                    GetElementObject(GetButton(element)).Is_Selected = selected;
                    GetButton(element).Uid = "";
                }
            }
        }

        // Passing either root item clears every selection beneath that root, whatever the selected
        // argument is.
        if (TreeViewItem_Forms1 == element)
        {
            ClearAllSelectedElements(TreeViewItem_Forms1);
        }

        if (TreeViewItem_Forms2 == element)
        {
            ClearAllSelectedElements(TreeViewItem_Forms2);
        }

        UpdateContextPanels();
    }

    /// <summary>
    /// Deselects every item below the given parent by calling SetElementSelected with false on each
    /// child and descending into children that have their own items. A null parent does nothing.
    /// </summary>
    private void ClearAllSelectedElements(TreeViewItem parent)
    {
        if (parent != null)
        {
            for (int i = 0; i < parent.Items.Count; i++)
            {
                TreeViewItem child = (TreeViewItem)parent.Items[i];
                SetElementSelected(child, false);

                for (int j = 0; j < child.Items.Count; j++)
                {
                    ClearAllSelectedElements(child);
                }
            }

            UpdateContextPanels();
        }
    }

    /// <summary>
    /// Selects a range. Each root is walked with fresh found-flags, so a range inside one tree
    /// never spills into the other. Afterwards mainForm records whether either end of the range is
    /// a main form.
    /// </summary>
    public void SetElementsSelected(TreeViewItem from, TreeViewItem to)
    {
        bool foundFrom = false;
        bool foundTo = false;

        SetElementsSelected(from, to, TreeViewItem_Forms1, ref foundFrom, ref foundTo);

        foundFrom = false;
        foundTo = false;

        SetElementsSelected(from, to, TreeViewItem_Forms2, ref foundFrom, ref foundTo);

        if (ApplicationInfo.FormInfo.IsMainForm(GetElementObject(GetButton(from)).Form.FormNo) || ApplicationInfo.FormInfo.IsMainForm(GetElementObject(GetButton(to)).Form.FormNo))
        {
            mainForm = true;
        }
        else
        {
            mainForm = false;
        }

        UpdateContextPanels();
    }

    /// <summary>
    /// Walks the tree in display order (pre-order). Once either endpoint has been met, every item
    /// visited is selected, and the walk stops at the second endpoint, so both ends are included
    /// and either may come first. For example, with children A, B, C, D and the range D to B, A is
    /// skipped, then B, C and D are selected. Returning true stops the whole walk.
    /// </summary>
    private bool SetElementsSelected(TreeViewItem from, TreeViewItem to, TreeViewItem parent, ref bool foundFrom, ref bool foundTo)
    {
        if (parent != null)
        {
            // A parent that is an endpoint only sets its flag here; it is selected by the loop one
            // level up, so a root item is never selected.
            if (from == parent)
            {
                foundFrom = true;
            }

            if (to == parent)
            {
                foundTo = true;
            }

            for (int i = 0; i < parent.Items.Count; i++)
            {
                TreeViewItem child = (TreeViewItem)parent.Items[i];

                if (from == child)
                {
                    foundFrom = true;
                }

                if (to == child)
                {
                    foundTo = true;
                }

                if ((foundFrom == true || foundTo == true))
                {
                    SetElementSelected(child, true);
                }

                if ((to == child || from == child) && foundFrom == true && foundTo == true)
                {
                    return true;
                }

                bool end = SetElementsSelected(from, to, child, ref foundFrom, ref foundTo);
                if (end)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Reads the ElementObject's flag rather than the button's colour.
    /// </summary>
    public static bool GetElementIsSelected(TreeViewItem element)
    {
        return GetElementObject(GetButton(element)).Is_Selected;
    }

    /// <summary>
    /// Counts selected items. TreeViewItem_Forms1 is always counted, and TreeViewItem_Forms2 only
    /// in FLIK1.
    /// </summary>
    public int GetNumberOfElementsSelected()
    {
        int counter = 0;
        GetNumberOfElementsSelected(TreeViewItem_Forms1, ref counter);

        if (BilagehanterareType == Type.FLIK1)
        {
            GetNumberOfElementsSelected(TreeViewItem_Forms2, ref counter);
        }

        return counter;
    }

    private int GetNumberOfElementsSelected(TreeViewItem parent, ref int counter)
    {
        for (int i = 0; i < parent.Items.Count; i++)
        {
            TreeViewItem child = (TreeViewItem)parent.Items[i];

            if (GetElementIsSelected(child))
                counter++;

            if (child.Items.Count > 0)
            {
                // Each subtree is counted into a fresh c and then added. Passing counter itself
                // would add the running total twice, because the recursive call also returns its
                // counter.
                int c = 0;
                GetNumberOfElementsSelected(child, ref c);
                counter += c;
            }
        }

        return counter;
    }

    /// <summary>
    /// Sets firstElement to the first direct child, or leaves it unchanged when the parent has no
    /// children.
    /// </summary>
    public void GetFirstElementOfParent(TreeViewItem parent, ref TreeViewItem firstElement)
    {
        for (int i = 0; i < parent.Items.Count; i++)
        {
            TreeViewItem child = (TreeViewItem)parent.Items[i];

            firstElement = child;

            break;
        }
    }

    /// <summary>
    /// Finds the deepest last item in display order. For example, children A and B, where B holds
    /// B1 and B2, give B2. With no children, lastElement is left unchanged.
    /// </summary>
    public void GetLastElementOfParent(TreeViewItem parent, ref TreeViewItem lastElement)
    {
        for (int i = 0; i < parent.Items.Count; i++)
        {
            TreeViewItem child = (TreeViewItem)parent.Items[i];
           
            lastElement = child;

            for (int j = 0; j < child.Items.Count; j++)
            {
                GetLastElementOfParent(child, ref lastElement);
            }
        }
    }

    /// <summary>
    /// Works like GetLastElementOfParent but looks only at what is on screen: nothing is found
    /// under a collapsed parent, and lastElement then keeps its incoming value.
    /// </summary>
    public void GetLastVisibleElementOfParent(TreeViewItem parent, ref TreeViewItem lastElement)
    {
        if (parent.IsExpanded)
        {
            for (int i = 0; i < parent.Items.Count; i++)
            {
                TreeViewItem child = (TreeViewItem)parent.Items[i];
                // Every child of an expanded parent is shown, so a collapsed child counts too;
                // only an expanded child's own children are looked into.
                lastElement = child;

                if (child.IsExpanded)
                {
                    for (int j = 0; j < child.Items.Count; j++)
                    {
                        GetLastVisibleElementOfParent(child, ref lastElement);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Appends selected items in display order without clearing the list first, so items the caller
    /// already added remain. A null parent adds nothing.
    /// </summary>
    private void GetSelectedElements(TreeViewItem parent, ref List<TreeViewItem> items)
    {
        if (parent == null)
        {
            return;
        }

        for (int i = 0; i < parent.Items.Count; i++)
        {
            TreeViewItem child = (TreeViewItem)parent.Items[i];

            if (GetElementIsSelected(child))
            {
                items.Add(child);
            }

            if (child.Items.Count > 0)
            {
                GetSelectedElements(child, ref items);
            }
        }
    }

    /// <summary>
    /// The rules are checked in order. The Forms1 root accepts nothing in FLIK1 and anything in
    /// FLIK2. The Forms2 root accepts any form except a main form. Otherwise the parent's form
    /// number must be one of the father form numbers that FatherFormNO lists for the child's form
    /// under the main form.
    /// </summary>
    private bool GetCanBeChild(TreeViewItem possibleChild, TreeViewItem possibleParent)
    {
        if ((TreeViewItem_Forms1 == possibleParent && BilagehanterareType == Type.FLIK1))
        {
            return false;
        }
        else if ((TreeViewItem_Forms1 == possibleParent && BilagehanterareType == Type.FLIK2))
        {
            return true;
        }
        else if (ApplicationInfo.FormInfo.IsMainForm(GetElementObject(GetButton(possibleChild)).Form.FormNo) && TreeViewItem_Forms2 == possibleParent)
        {
            return false;
        }
        else if (TreeViewItem_Forms2 == possibleParent)
        {
            return true;
        }

        ArrayList fatherForms = FatherFormNO(WinSkattMain.Instance.AnyForm.GetMainForm(), GetElementObject(GetButton(possibleChild)).Form.FormNo);

        for (int i = 0; i < fatherForms.Count; i++)
        {
            // A list holding a single 0 means the form may have no parent.
            if (FormatString.StringToLong(fatherForms[i].ToString()) == 0 && fatherForms.Count == 1)
            {
                return false;
            }

            // The entries are unboxed as long values, so FatherFormNO's list must hold boxed longs
            // for this comparison.
            if ((long)fatherForms[i] == GetElementObject(GetButton(possibleParent)).Form.FormNo)
                return true;
        }

        return false;
    }
}
