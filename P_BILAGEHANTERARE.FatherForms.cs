/*
 * Maps a child form number to the form numbers that may sit above it, using the main form in use,
 * and manages the tree of forms that the worksheet shows. FatherFormNO is static and reads
 * application state only through FormExist when the main form is 190. GetCurrentForms builds tree
 * entries from series-1 forms in FormModel.Formlist. DisconnectChildren and DisconnectChild strip
 * a form's links, take its tree item out of its parent and put it back into TreeViewItem_Forms1 or
 * TreeViewItem_Forms2. After that, UpdateWarningsSymbols and PopulateDeklarationskontroll refresh
 * the view, and DestroyLines clears the drawn connector paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using CommonWinSkattFunctions;
using CoreConversionManager;
using CoreFormModel;
using CoreInfo;
using CoreSharedResources;
using CoreUtilities;
using CoreWarningManager;
using WinSkattEventManager;
using WinSkattMainClass;

public partial class P_BILAGEHANTERARE : WinSkattGeneralFormWorksheet
{
    // Returnerar en ArrayList med en lista av de blanketter som kan ligga ovanför vald blankett.
    public static ArrayList FatherFormNO(long mainForm, long child)
    {
        // The result holds boxed long form numbers in the order they are added. Unmatched children
        // in most tables get a single 0, which is added as a boxed int rather than a long.
        ArrayList forms = new ArrayList();

        // The outer switch picks a table by main form (102, 135, 190, 140 or any other), and the
        // inner switch looks up the child in that table.
        switch (mainForm)
        {
            // Main form 102. Most children have 102 itself as their only parent, and the rest
            // point to intermediate forms such as 187, 225 or 227.
            case 102:
                switch (child)
                {
                    case 110:
                    case 115:
                    case 120:
                    case 180:
                    case 184:
                    case 186:
                    case 187:
                    case 194:
                    case 195:
                    case 196:
                    case 198:
                    case 199:
                    case 220:
                    case 225:
                    case 227:
                    case 235:
                    case 240:
                    case 245:
                    case 265:
                    case 266:
                    case 416:
                    case 417:
                    case 535:
                    case 560:
                    case 565:
                    case 570:
                    case 575:
                    case 589:
                    case 595:
                    case 970:
                        forms.Add(102L);
                        break;

                    // Child 181 gets four candidate parents. FatherFormNO(102, 181) returns [180,
                    // 195, 115, 245] in that order.
                    case 181:
                        forms.Add(180L);
                        forms.Add(195L);
                        forms.Add(115L);
                        forms.Add(245L);
                        break;

                    case 185:
                    case 188:
                    case 189:
                        forms.Add(187L);
                        break;

                    case 205:
                        forms.Add(102L);
                        forms.Add(227L);
                        break;

                    case 206:
                        forms.Add(227L);
                        forms.Add(102L);
                        forms.Add(225L);
                        break;

                    case 207:
                        forms.Add(102L);
                        forms.Add(225L);
                        break;

                    case 210:
                        forms.Add(102L);
                        forms.Add(196L);
                        break;

                    case 228:
                    case 270:
                    case 546:
                        forms.Add(225L);
                        break;

                    case 250:
                        forms.Add(187L);
                        forms.Add(196L);
                        forms.Add(188L);
                        break;

                    case 272:
                        forms.Add(270L);
                        break;

                    case 330:
                    case 500:
                    case 505:
                    case 510:
                    case 515:
                    case 525:
                    case 526:
                    case 647:
                        forms.Add(187L);
                        forms.Add(188L);
                        break;

                    case 351:
                    case 352:
                    case 353:
                        forms.Add(206L);
                        break;

                    // Children 414, 661 and 662 list 410, 412 and 418, which do not appear as
                    // children anywhere in these tables.
                    case 414:
                    case 661:
                    case 662:
                        forms.Add(410L);
                        forms.Add(412L);
                        forms.Add(418L);
                        break;

                    case 585:
                        forms.Add(185L);
                        break;

                    case 590:
                        forms.Add(185L);
                        forms.Add(585L);
                        break;

                    case 613:
                        forms.Add(265L);
                        forms.Add(266L);
                        break;

                    case 620:
                        forms.Add(205L);
                        break;

                    case 650:
                    case 730:
                        forms.Add(187L);
                        forms.Add(196L);
                        break;

                    default:
                        // An unknown child under main form 102 yields a one-element list holding
                        // 0, not an empty list.
                        forms.Add(0);
                        break;
                }
                break;

            // Main form 135. Children hang either directly under 135 or under 137, 197 or 545.
            case 135:
                switch (child)
                {
                    case 126:
                    case 137:
                    case 186:
                    case 194:
                    case 195:
                    case 210:
                    case 500:
                    case 505:
                    case 530:
                    case 560:
                    case 565:
                    case 570:
                    case 575:
                    case 595:
                    case 604:
                        forms.Add(135L);
                        break;

                    case 115:
                    case 136:
                    case 189:
                    case 197:
                    case 245:
                    case 330:
                    case 510:
                    case 515:
                    case 525:
                    case 545:
                    case 830:
                        forms.Add(137L);
                        break;

                    case 181:
                        forms.Add(245L);
                        break;

                    case 250:
                        forms.Add(137L);
                        forms.Add(197L);
                        break;

                    case 546:
                        forms.Add(137L);
                        forms.Add(545L);
                        break;

                    case 547:
                        forms.Add(545L);
                        break;

                    case 548:
                        forms.Add(197L);
                        break;

                    default:
                        forms.Add(0);
                        break;
                }
                break;

            // Main form 190. Some children depend on which forms currently exist in the
            // application, so the result can change between calls with the same arguments.
            case 190:
                switch (child)
                {
                    case 120:
                    case 180:
                    case 186:
                    case 189:
                    case 194:
                    case 195:
                    case 202:
                    case 203:
                    case 204:
                    case 210:
                    case 225:
                    case 500:
                    case 560:
                    case 565:
                    case 570:
                    case 575:
                    case 595:
                    case 730:
                    case 970:
                        forms.Add(190L);
                        break;

                    case 191:
                    case 330:
                    case 510:
                    case 515:
                    case 525:
                        forms.Add(202L);
                        break;

                    case 197:
                    case 198:
                    case 265:
                    case 545:
                        forms.Add(203L);
                        break;

                    case 206:
                    case 228:
                        forms.Add(225L);
                        break;

                    // Form 203 is preferred over 202. If FormExist reports neither, nothing is
                    // added and the list is empty.
                    case 115:
                    case 245:
                        if (WinSkattMain.Instance.AnyForm.FormExist(203, 1))
                            forms.Add(203L);
                        else if (WinSkattMain.Instance.AnyForm.FormExist(202, 1))
                            forms.Add(202L);
                        break;

                    // A parent is added only when exactly one of 203 and 197 exists. If both exist
                    // or neither does, the list stays empty. For example, with 203 present and 197
                    // absent, FatherFormNO(190, 250) returns [203].
                    case 250:
                        if (WinSkattMain.Instance.AnyForm.FormExist(203, 1) && !WinSkattMain.Instance.AnyForm.FormExist(197, 0))
                            forms.Add(203L);
                        else if (WinSkattMain.Instance.AnyForm.FormExist(197, 0) && !WinSkattMain.Instance.AnyForm.FormExist(203, 1))
                            forms.Add(197L);
                        break;

                    // Same exactly-one rule as child 250, but with 545 in place of 197.
                    case 546:
                        if (WinSkattMain.Instance.AnyForm.FormExist(203, 1) && !WinSkattMain.Instance.AnyForm.FormExist(545, 0))
                            forms.Add(203L);
                        else if (WinSkattMain.Instance.AnyForm.FormExist(545, 0) && !WinSkattMain.Instance.AnyForm.FormExist(203, 1))
                            forms.Add(545L);
                        // 225 is added whatever the conditions above found, so the list holds
                        // either one or two entries.
                        forms.Add(225L);
                        break;

                    case 547:
                        forms.Add(545L);
                        break;

                    // Under 190 the four parents of 181 come in the reverse order of the 102
                    // table: [245, 115, 195, 180].
                    case 181:
                        forms.Add(245L);
                        forms.Add(115L);
                        forms.Add(195L);
                        forms.Add(180L);
                        break;

                    case 272:
                        forms.Add(270L);
                        break;

                    case 613:
                        forms.Add(265L);
                        break;

                    default:
                        forms.Add(0);
                        break;
                }
                break;

            // Main form 140. Children sit under 140 directly or under 209.
            case 140:
                switch (child)
                {
                    case 115:
                    case 145:
                    case 186:
                    case 209:
                    case 245:
                    case 530:
                    case 560:
                    case 565:
                    case 570:
                    case 575:
                    case 595:
                    case 970:
                        forms.Add(140L);
                        break;

                    case 141:
                        forms.Add(140L);
                        forms.Add(209L);
                        break;

                    case 189:
                    case 197:
                    case 330:
                    case 505:
                    case 510:
                    case 515:
                    case 525:
                        forms.Add(209L);
                        break;

                    // Child 2197 appears only in this table and gets [115, 245].
                    case 2197:
                        forms.Add(115L);
                        forms.Add(245L);
                        break;

                    // Unlike the other tables, an unknown child under 140 adds nothing, so the
                    // caller receives an empty list instead of [0].
                    default:
                        break;
                }
                break;

            default:
                // Any main form other than 102, 135, 190 or 140 uses this combined table, which
                // merges parents from the others. Child 250 gets [187, 196, 188, 137, 197] here
                // but only [187, 196, 188] under 102. Child 505 gets [135, 187, 188, 209].
                switch (child)
                {
                    case 110:
                    case 115:
                    case 120:
                    case 180:
                    case 184:
                    case 186:
                    case 187:
                    case 194:
                    case 195:
                    case 196:
                    case 198:
                    case 199:
                    case 220:
                    case 225:
                    case 227:
                    case 235:
                    case 240:
                    case 245:
                    case 265:
                    case 266:
                    case 416:
                    case 417:
                    case 535:
                    case 560:
                    case 565:
                    case 570:
                    case 575:
                    case 589:
                    case 595:
                    case 970:
                        forms.Add(102L);
                        break;

                    case 137:
                        forms.Add(135L);
                        break;

                    case 136:
                        forms.Add(137L);
                        break;

                    case 141:
                        forms.Add(140L);
                        forms.Add(209L);
                        break;

                    case 145:
                    case 209:
                    case 530:
                        forms.Add(140L);
                        break;

                    case 181:
                        forms.Add(180L);
                        forms.Add(195L);
                        forms.Add(115L);
                        forms.Add(245L);
                        break;

                    case 185:
                    case 188:
                        forms.Add(187L);
                        break;

                    case 189:
                        forms.Add(187L);
                        forms.Add(209L);
                        break;

                    case 191:
                        forms.Add(202L);
                        break;

                    case 197:
                        forms.Add(209L);
                        break;

                    case 202:
                    case 203:
                    case 204:
                        forms.Add(190L);
                        break;

                    case 205:
                        forms.Add(102L);
                        forms.Add(227L);
                        break;

                    case 206:
                        forms.Add(227L);
                        forms.Add(102L);
                        forms.Add(225L);
                        break;

                    case 207:
                        forms.Add(102L);
                        forms.Add(225L);
                        break;

                    case 210:
                        forms.Add(102L);
                        forms.Add(196L);
                        break;

                    // Unlike the 102 table, child 546 is not grouped here with 228 and 270; it has
                    // its own case further down.
                    case 228:
                    case 270:
                        forms.Add(225L);
                        break;

                    case 250:
                        forms.Add(187L);
                        forms.Add(196L);
                        forms.Add(188L);
                        forms.Add(137L);
                        forms.Add(197L);
                        break;

                    case 272:
                        forms.Add(270L);
                        break;

                    case 330:
                    case 510:
                    case 515:
                    case 525:
                        forms.Add(137L);
                        forms.Add(187L);
                        forms.Add(188L);
                        forms.Add(209L);
                        break;

                    case 414:
                    case 661:
                    case 662:
                        forms.Add(410L);
                        forms.Add(412L);
                        forms.Add(418L);
                        break;

                    case 500:
                    case 526:
                    case 647:
                        forms.Add(187L);
                        forms.Add(188L);
                        break;

                    case 505:
                        forms.Add(135L);
                        forms.Add(187L);
                        forms.Add(188L);
                        forms.Add(209L);
                        break;

                    case 546:
                        forms.Add(545L);
                        forms.Add(225L);
                        break;

                    case 547:
                        forms.Add(545L);
                        break;

                    case 548:
                        forms.Add(197L);
                        break;

                    case 585:
                        forms.Add(185L);
                        break;

                    case 590:
                        forms.Add(185L);
                        forms.Add(585L);
                        break;

                    case 613:
                        forms.Add(265L);
                        forms.Add(266L);
                        break;

                    case 620:
                        forms.Add(205L);
                        break;

                    case 650:
                    case 730:
                        forms.Add(187L);
                        forms.Add(196L);
                        break;

                    // An unknown child under an unrecognised main form yields [0], the same as
                    // under 102, 135 and 190.
                    default:
                        forms.Add(0);
                        break;
                }
                break;
        }
        // Callers must handle three result shapes: a list of long parents, a single 0, or, under
        // main forms 140 and 190, an empty list.
        return forms;
    }

    // Här läggs de olika formulären in i listan.
    private object GetCurrentForms()
    {
        // One FormTree_Object is collected for each form that passes the series filter below.
        List<FormTree_Object> forms = new List<FormTree_Object>();

        for (int forms_index = 0; forms_index < FormModel.Formlist.Count; forms_index++)
        {
            Form tmp_form = FormModel.Formlist[forms_index] as Form;
            // Only forms whose series number from GetSerie is 1 are listed. Forms of any other
            // series are skipped.
            if ((int)ApplicationInfo.FormInfo.GetSerie(tmp_form.FormNo) != 1)
            {
                continue;
            }

            Form copy = new Form(tmp_form); // Skapa en temporär blankett för varje rad i ansökan.
            // Every entry is created with a message status of 0.
            long messageStatus = 0;

            // The tree object takes its values from the copy, and its print form comes from
            // GetPrintForm, looked up by form number and internal enclosure number.
            FormTree_Object obj = new FormTree_Object(copy.FormNo, copy.Finished, copy.Link, copy.MultNo, copy.EnclNoInternal, copy.EnclNoExternal, WinSkattMain.Instance.GetPrintForm(copy.FormNo, copy.EnclNoInternal), messageStatus);

            forms.Add(obj);
        }
        // The list is returned typed as object, so callers must cast it back to
        // List<FormTree_Object>.
        return forms;
    }

    // Borttagning av ett element.
    private static void RemoveElement(TreeViewItem element)
    {
        ((TreeViewItem)element.Parent).Items.Remove(element);
    }

    // Plockar bort allting ifrån föräldern och pekaren
    public void DisconnectChildren(TreeViewItem parent, int preferedPlace)
    {
        // A preferedPlace of -1 is turned into 0, so detached forms are inserted at the top of the
        // first list.
        if (preferedPlace == -1)
            preferedPlace = 0;

        // The loop removes items from parent.Items while walking it forward with i, so i is
        // stepped back after each removal to reach the item that moves into slot i.
        for (int i = 0; i < parent.Items.Count; ++i)
        {
            TreeViewItem child = (TreeViewItem)parent.Items[i]; // Vi kollar igenom förräldern och tittar efter barn.

            // Links are removed before the recursion, so each form loses its associations before
            // its own children are visited.
            GetElementObject(GetButton(child)).Form.RemoveAllLinks(); // Plockar bort associationen i koden mellan förälder och barn.    
            // The recursion detaches and reinserts the grandchildren first. This child is then
            // inserted at the same index, so it ends up in front of its former descendants.
            DisconnectChildren(child, preferedPlace); // Kontrollerar om fler barn finns.
            // The item must leave its current parent before it is inserted elsewhere, because a
            // WPF element can belong to only one logical parent at a time.
            parent.Items.Remove(child); // Ta bort pekaren ur TreeViewn.
            --i;

            ElementObject childObj = GetElementObject(GetButton(child));
            Form childForm = childObj.Form;

            // On the first tab (FLIK1), forms that CheckLinkedForms rejects go to the end of the
            // second list instead of the first.
            if (BilagehanterareType == Type.FLIK1)
            {
                // preferedPlace must be a valid insert index for TreeViewItem_Forms1. The else
                // branch appends, so its position does not depend on preferedPlace.
                if (CheckLinkedForms(childForm))
                    (TreeViewItem_Forms1.Items).Insert(preferedPlace, child);
                else
                    (TreeViewItem_Forms2.Items).Add(child);
            }
            else
            {
                (TreeViewItem_Forms1.Items).Insert(preferedPlace, child);
            }

            // These refresh calls run once for each detached child inside the loop, not once after
            // it, so detaching many children repeats the sorting and the warning and check
            // updates.
            SortObjects();
            UpdateWarningsSymbols();
            PopulateDeklarationskontroll();
        }
    }

    public void DisconnectChild(TreeViewItem child, int preferedPlace)
    {
        // Only this item's links are removed and there is no recursion, so any sub-items stay
        // attached and move with the child.
        GetElementObject(GetButton(child)).Form.RemoveAllLinks(); // Plockar bort associationen i koden mellan förälder och barn.    
        ((TreeViewItem)child.Parent).Items.Remove(child); // Tar bort barnet
        ElementObject childObj = GetElementObject(GetButton(child));
        Form childForm = childObj.Form;

        // On the first tab (FLIK1), linked forms are inserted at preferedPlace in the first list
        // and other forms are appended to the second list. On other tabs, both cases go
        // to the first list, either inserted at preferedPlace or appended at the end.
        if (BilagehanterareType == Type.FLIK1)
        {
            // Here preferedPlace is not adjusted as it is in DisconnectChildren, so callers must
            // pass an index that is valid for TreeViewItem_Forms1.
            if (CheckLinkedForms(childForm))
                (TreeViewItem_Forms1.Items).Insert(preferedPlace, child);
            else
                (TreeViewItem_Forms2.Items).Add(child);
        }
        else
        {
            if (CheckLinkedForms(childForm))
                (TreeViewItem_Forms1.Items).Insert(preferedPlace, child);
            else
                (TreeViewItem_Forms1.Items).Add(child);
        }

        // Unlike DisconnectChildren, SortObjects is not called, so the lists keep the order
        // produced by the insert or append above.
        PopulateDeklarationskontroll();
        UpdateWarningsSymbols();
    }
    public void UpdateWarningsSymbols()
    {
        // The first list is walked to a fixed depth of four levels: top items, their children,
        // grandchildren and great-grandchildren. Items nested deeper do not get
        // InitializeMessages.
        for (int i = 0; i < TreeViewItem_Forms1.Items.Count; ++i)
        {
            TreeViewItem tvi = (TreeViewItem_Forms1.Items[i] as TreeViewItem);
            InitializeMessages(GetButton(tvi));

            // Leaf items are skipped early. Their own button has already been initialised above.
            if (tvi.Items.Count == 0)
                continue;

            for (int y = 0; y < tvi.Items.Count; ++y)
            {
                TreeViewItem tviY = (tvi.Items[y] as TreeViewItem);
                InitializeMessages(GetButton(tviY));

                if (tviY.Items.Count == 0)
                    continue;

                for (int z = 0; z < tviY.Items.Count; ++z)
                {
                    TreeViewItem tviZ = (tviY.Items[z] as TreeViewItem);
                    InitializeMessages(GetButton(tviZ));

                    if (tviZ.Items.Count == 0)
                        continue;

                    // The innermost level refreshes buttons without checking further children.
                    for (int a = 0; a < tviZ.Items.Count; ++a)
                    {
                        TreeViewItem tviA = (tviZ.Items[a] as TreeViewItem);
                        InitializeMessages(GetButton(tviA));
                    }
                }
            }
        }

        // The second list can be absent, in which case only the first list is refreshed.
        if (TreeViewItem_Forms2 == null)
            return;

        // The second list is walked only three levels deep, one level less than the first.
        for (int i = 0; i < TreeViewItem_Forms2.Items.Count; ++i)
        {
            TreeViewItem tvi = (TreeViewItem_Forms2.Items[i] as TreeViewItem);
            InitializeMessages(GetButton(tvi));

            if (tvi.Items.Count == 0)
                continue;

            for (int y = 0; y < tvi.Items.Count; ++y)
            {
                TreeViewItem tviY = (tvi.Items[y] as TreeViewItem);
                InitializeMessages(GetButton(tviY));

                if (tviY.Items.Count == 0)
                    continue;

                for (int z = 0; z < tviY.Items.Count; ++z)
                {
                    TreeViewItem tviZ = (tviY.Items[z] as TreeViewItem);
                    InitializeMessages(GetButton(tviZ));
                }
            }
        }
    }

    public void DestroyLines()
    {
        // The canvas height is updated before any paths are removed.
        UpdateCanvasHeight();

        for (int i = 0; i < LineCanvas1.Children.Count; ++i)
        {
            // Only Path children are removed, so other elements on the canvas stay. The index is
            // stepped back after each RemoveAt so the element that shifts into slot i is still
            // checked.
            if (LineCanvas1.Children[i].GetType() == typeof(Path))
                LineCanvas1.Children.RemoveAt(i--);
        }

        if (LineCanvas2 != null)
        {
            for (int i = 0; i < LineCanvas2.Children.Count; ++i)
            {
                if (LineCanvas2.Children[i].GetType() == typeof(Path))
                    LineCanvas2.Children.RemoveAt(i--);
            }
        }

        // A layout pass is forced so the canvas reflects the removals immediately.
        Canvas.UpdateLayout();
    }

    public bool CanRemove()
    {
        // The main-form check runs only when exactly one element is selected. With no selection or
        // several selected, the method returns true.
        if (GetNumberOfElementsSelected() == 1)
        {
            List<TreeViewItem> selected = new List<TreeViewItem>();
            // Selections from both lists are gathered into one list, first list first, so
            // selected[0] comes from TreeViewItem_Forms1 whenever the single selection is there.
            GetSelectedElements(TreeViewItem_Forms1, ref selected);
            GetSelectedElements(TreeViewItem_Forms2, ref selected);

            // A main form, as reported by IsMainForm for the selected form's number, may not be
            // removed.
            if (ApplicationInfo.FormInfo.IsMainForm(GetElementObject(GetButton(selected[0])).Form.FormNo))
                return false;
        }

        return true;
    }
}
