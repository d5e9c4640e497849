/*
 * Handles mouse, focus and form-gating behaviour for the main window's active form. Ctrl plus the
 * mouse wheel steps the zoom slider. A left press on the form canvas starts a drag-pan that
 * App_MouseMove applies to the ScrollViewer of the selected tab, and a left release ends it; the
 * three handlers share the mousePosX, mousePosY and mouseMove fields. A right click rebuilds a
 * context menu whose items call QuickCreateNewForm and PrintForm. QuickCreateNewForm and
 * Button_Loaded use IsFormBlocked and IsValidCombo to decide which forms may be opened, given the
 * forms already present. FocusNextCtrl moves keyboard focus between editable fields and falls back
 * to SetFocusOnFirstOpenField or SetFocusOnLastOpenField when focus leaves the canvas.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.Windows.Documents;
using System.Diagnostics;
using WinSkattDialogs;
using CoreMainForm;
using CoreBotManager;
using Microsoft.Win32;
using CoreInfo;
using ActiproSoftware.Windows.Controls.Ribbon;
using CoreFormMode;
using CoreSharedResources.Dialogs;
using CoreFileSerializer;

namespace WinSkatt
{
    public partial class WinSkattMainWindow : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        #region Mouse
        /// <summary>
        /// With either Ctrl key held and the "scaleSliderForm" slider visible, each wheel event
        /// moves the slider by 0.1 in the wheel's direction, and UpdateZoom is then called to apply
        /// it. The bound is tested before the step is added, so a value of 1.95 with a Maximum of
        /// 2.0 is set to 2.05, and the slider's own range coercion caps it. Both bot managers
        /// receive every wheel event, whether or not Ctrl is held.
        /// </summary>
        private void App_PreviewMouseScroll(object sender, MouseWheelEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                Slider myslider = base.FindName("scaleSliderForm") as Slider;

                if (myslider != null && myslider.Visibility == System.Windows.Visibility.Visible)
                {
                    double testvalue = myslider.Value;

                    // A positive Delta means the wheel turned away from the user and zooms in. A
                    // Delta of zero falls into the else branch and zooms out.
                    if (e.Delta > 0)
                    {
                        if (testvalue < myslider.Maximum)
                            myslider.Value = testvalue + 0.1;
                    }
                    else
                    {
                        if (testvalue > myslider.Minimum)
                            myslider.Value = testvalue - 0.1;
                    }
                    WinSkattMainClass.WinSkattMain.Instance.UpdateZoom();
                }
            }
            // Forwarding runs in every case: the silent instance first, then the normal instance.
            CoreBotManager.CoreBotManager.SilentInstance.HandleMouseScrollEvent(e);
            CoreBotManager.CoreBotManager.Instance.HandleMouseScrollEvent(e);
        }

        /// <summary>
        /// Starts a drag-pan. A left press counts only when the pointer is over the active form's
        /// canvas and not over a Button or CheckBox that is a direct child of that canvas. Controls
        /// nested deeper inside the canvas are not checked.
        /// </summary>
        private void App_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && WinSkattMainClass.WinSkattMain.Instance.ActiveForm != null)
            {
                Button myButton = null;
                CheckBox myCheckbox = null;
                bool buttonActive = false;

                // The scan does not stop at the first hit. It only raises buttonActive, and any
                // one hovered Button or CheckBox is enough to suppress panning.
                for (int i = 0; i < WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.Children.Count; i++)
                {
                    myButton = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.Children[i] as Button;
                    myCheckbox = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.Children[i] as CheckBox;

                    if (myButton != null && myButton.IsMouseOver)
                        buttonActive = true;
                    if (myCheckbox != null && myCheckbox.IsMouseOver)
                        buttonActive = true;
                }

                if (WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.IsMouseOver && !buttonActive)
                {
                    TabItem myrootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
                    TabControl myTabcontrol = myrootTabItem.Content as TabControl;
                    // The ScrollViewer is the content of the tab selected under the root tab item.
                    // If the page has no vertical scroll range, the method returns early below,
                    // which also skips forwarding this press to the bot managers. A page that only
                    // scrolls horizontally therefore never starts a pan.
                    ScrollViewer myscroller = myTabcontrol.SelectedContent as ScrollViewer;

                    // sätt rätt pilarna i vart som skall användas
                    if (myscroller.ScrollableHeight == 0) // ingen höjd
                        return;
                    else if (myscroller.ScrollableWidth > 0) // om det finns horizontal scoll, då skall all pilen visas
                        WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.Cursor = Cursors.ScrollAll;
                    else
                        WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.Cursor = Cursors.ScrollNS;

                    // These canvas-relative coordinates are the anchor that App_MouseMove
                    // subtracts the current pointer position from.
                    mousePosY = e.GetPosition(WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas).Y;
                    mousePosX = e.GetPosition(WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas).X;
                    // The flag stays set until App_PreviewMouseUp sees the left button released.
                    mouseMove = true;
                }
            }
            CoreBotManager.CoreBotManager.SilentInstance.HandleMouseEvent(e);
            CoreBotManager.CoreBotManager.Instance.HandleMouseEvent(e);
        }

        /// <summary>
        /// Forwards to the bot managers first, then ends any pan in progress.
        /// </summary>
        private void App_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            CoreBotManager.CoreBotManager.SilentInstance.HandleMouseEvent(e);
            CoreBotManager.CoreBotManager.Instance.HandleMouseEvent(e);

            // The pan ends only when the left button reads Released. For example, releasing the
            // right button while the left is still held keeps the pan and its scroll cursor.
            if (e.LeftButton == MouseButtonState.Released && WinSkattMainClass.WinSkattMain.Instance.ActiveForm != null && WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas != null)
            {
                mouseMove = false;
                WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        /// <summary>
        /// Applies the drag-pan. The offset is the anchor minus the current canvas-relative pointer
        /// position. Scrolling moves the canvas under the pointer, so the anchor stays valid
        /// without being updated. For example, press at Y=100 and drag 10 px down: the pointer
        /// reads Y=110 and offSetY is -10. The vertical offset drops by 10, the canvas shifts down
        /// 10 px, and the pointer reads Y=100 again, so the content follows the pointer.
        /// </summary>
        private void App_MouseMove(object sender, MouseEventArgs e)
        {
            if (WinSkattMainClass.WinSkattMain.Instance.ActiveForm != null && WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas != null)
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    if (mouseMove)
                    {
                        TabItem myrootTabItem = WinSkattMainClass.WinSkattMain.Instance.GetRootTabItem();
                        TabControl myTabcontrol = myrootTabItem.Content as TabControl;
                        ScrollViewer myscroller = myTabcontrol.SelectedContent as ScrollViewer;

                        if (myscroller == null)
                            return;

                        double offSetY = mousePosY - Mouse.GetPosition(WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas).Y;
                        double offSetX = mousePosX - Mouse.GetPosition(WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas).X;

                        myscroller.ScrollToVerticalOffset(myscroller.VerticalOffset + offSetY);
                        myscroller.ScrollToHorizontalOffset(myscroller.HorizontalOffset + offSetX);
                        // The return skips the cursor reset below while a pan is active.
                        return;
                    }
                }
                else if (WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.Cursor != System.Windows.Input.Cursors.Arrow)
                {
                    // When the left button is up, any ScrollNS or ScrollAll cursor left from a
                    // press is put back to Arrow so it does not linger over the canvas.
                    WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.Cursor = System.Windows.Input.Cursors.Arrow;
                }
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds the tabGrid context menu for the form active at each right click. Only forms
        /// whose serie is 1 and whose FormNo is above 2 get a menu. Every menu has "Öppna ny
        /// bilaga" as item 0, and all such forms except 750 also get the print item as item 1. For
        /// any other form the menu is removed entirely, so a right click shows nothing.
        /// </summary>
        private void WinSkatt_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (WinSkattMainClass.WinSkattMain.Instance.ActiveForm == null)
                return;

            long formNo = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.FormNo;

            MenuItem myItem = null;

            if (ApplicationInfo.FormInfo.GetSerie(formNo) == 1 && formNo > 2)
            {
                if (tabGrid.ContextMenu == null)
                {
                    tabGrid.ContextMenu = new ActiproSoftware.Windows.Controls.Ribbon.Controls.ContextMenu();
                }
                else
                {
                    // Handlers are detached before the items are cleared so that rebuilding does
                    // not stack Click subscriptions. The menu was built for the form shown at the
                    // last right click, so item 1 is read only when that menu holds a print item.
                    myItem = tabGrid.ContextMenu.Items[0] as MenuItem;

                    myItem.Click -= QuickCreateNewForm;
                    if (tabGrid.ContextMenu.Items.Count > 1)
                    {
                        myItem = tabGrid.ContextMenu.Items[1] as MenuItem;
                        myItem.Click -= PrintForm;
                    }

                    tabGrid.ContextMenu.Items.Clear();
                }

                myItem = new MenuItem();
                myItem.Header = "Öppna ny bilaga (Ctrl+G)";
                myItem.Click += new RoutedEventHandler(QuickCreateNewForm);
                tabGrid.ContextMenu.Items.Add(myItem);

                // Form 750 gets only the first item, so the count check above is what keeps the
                // next rebuild from reading a missing item 1.
                if(formNo != 750L)
                {
                    myItem = new MenuItem();
                    myItem.Header = "Skriv ut denna sida";
                    myItem.Click += new RoutedEventHandler(PrintForm);
                    tabGrid.ContextMenu.Items.Add(myItem);
                }
            }
            else
            {
                if (tabGrid.ContextMenu != null)
                {
                    // Item 0 is always the quick-create item, because every menu built above
                    // starts with it.
                    myItem = tabGrid.ContextMenu.Items[0] as MenuItem;

                    myItem.Click -= QuickCreateNewForm;

                    tabGrid.ContextMenu.Items.Clear();

                    // Clearing the property leaves no menu for this form until a qualifying form
                    // is right-clicked again.
                    tabGrid.ContextMenu = null;
                }
            }
        }

        /// <summary>
        /// Shows QuickCreateFormDlg modally. A formNo of 0 afterwards means no form was chosen, and
        /// nothing happens. Otherwise the chosen form must pass three gates in order, each with its
        /// own error message: it must appear in ListBilagorInMenues, it must not be blocked, and it
        /// must be a valid combination with the forms already present. The form is then shown,
        /// either at an existing multiple or at a new free one.
        /// </summary>
        private void QuickCreateNewForm(object sender, RoutedEventArgs e)
        {
            QuickCreateFormDlg frm = new QuickCreateFormDlg();
            frm.ShowDialog();

            if (frm.formNo != 0L)
            {
                // The "P_" prefix gives the same naming used by ListBilagorInMenues,
                // IsFormBlocked and IsValidCombo.
                string formName = "P_" + ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName(frm.formNo));

                if (WinSkattMainClass.WinSkattMain.Instance.ListBilagorInMenues.Contains(formName))
                {
                    // IsFormBlocked returns true when the form is blocked. skip is true here so
                    // that its checks on forms 203, 202 and 191 are left out, because IsValidCombo
                    // tests those separately and reports them with its own message.
                    if (!IsFormBlocked(formName.ToUpper(), true))
                    {
                        // IsValidCombo matches upper-case names only, so the name is upper-cased
                        // here as it is for IsFormBlocked.
                        if (IsValidCombo(formName.ToUpper()))
                        {

                            // Existence is tested at the form's first multiple number, so any
                            // existing instance leads to navigation rather than creation.
                            if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(frm.formNo, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(frm.formNo)))
                            {
                                long multno = WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(frm.formNo);
                                // For example, with a first multiple of 1 and a last of 3, the
                                // user is asked which multiple to open. When first equals last,
                                // the form opens directly. Cancelling the question keeps the first
                                // multiple.
                                if (multno != WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetLastMultNoInForm(frm.formNo))
                                {
                                    WinSkattDialogs.AskForMultiple.Open(frm.formNo, "Välj multipel att gå till");
                                    if (!WinSkattDialogs.AskForMultiple.Cancel)
                                        multno = WinSkattDialogs.AskForMultiple.GetMultNo();
                                }
                                WinSkattMainClass.WinSkattMain.Instance.ShowForm(frm.formNo, multno);
                            }
                            else
                                WinSkattMainClass.WinSkattMain.Instance.ShowForm(frm.formNo, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetFirstFreeMultNoInForm(frm.formNo));
                        }
                        else
                            CoreSharedResources.Dialogs.QuickMessage.Show("Denna blankett är inte tillåten i denna deklaration.", "Fel", CoreSharedResources.Dialogs.QuickMessage.Type.OK, CoreSharedResources.Dialogs.QuickMessage.Image.Error, false, "");
                    }
                    else
                        CoreSharedResources.Dialogs.QuickMessage.Show("Denna blankett är ännu inte tillåten i programmet.", "Fel", CoreSharedResources.Dialogs.QuickMessage.Type.OK, CoreSharedResources.Dialogs.QuickMessage.Image.Error, false, "");

                }
                else
                    CoreSharedResources.Dialogs.QuickMessage.Show("Denna blankett är inte tillåten.", "Fel", CoreSharedResources.Dialogs.QuickMessage.Type.OK, CoreSharedResources.Dialogs.QuickMessage.Image.Error, false, "");
            }
        }

        /// <summary>
        /// Returns false when the upper-case formName conflicts with a form already in the
        /// declaration. Most tests use AnyForm.FormExist(n, 1), which checks multiple 1 only. The
        /// P_2S/P_R2 case also treats any multiple of form 604 as a conflict through
        /// FormModel.GetFirstMultNo. Names that match no case are always valid, and each case that
        /// falls through to break is valid as well.
        /// </summary>
        private bool IsValidCombo(string formName)
        {
            switch (formName)
            {
                // P_2S and P_R2 are rejected if form 604 has any multiple, or if form 190 exists
                // at multiple 1.
                case "P_2S":
                case "P_R2":
                    if (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(604) != 0)
                        return false;
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(190, 1))
                        return false;
                    break;
                // These checks on 203 here, and on 202 and 191 under P_3K, are the ones
                // IsFormBlocked skips when called with skip set to true.
                case "P_R3":
                case "P_3S":
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(135, 1) || WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(203, 1))
                        return false;// K10M är inte tillåten
                    break;
                case "P_2":
                case "P_2005":
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(190, 1))
                        return false;// Sammanlagring är inte giltigt tillsammans med täktverksamhet
                    break;
                // P_3K conflicts with any one of forms 135, 202 and 191 at multiple 1.
                case "P_3K":
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(135, 1) || WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(202, 1) || WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(191, 1))
                        return false;// K10M är inte tillåten
                    break;
                case "P_3":
                case "P_3SU":
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(135, 1))
                        return false;// K10M är inte tillåten
                    break;
                // This group conflicts with forms 409 or 413 at multiple 1. IsFormBlocked tests
                // the same two forms for these names, but across any multiple.
                case "P_4314":
                case "P_4314NY":
                case "P_4301":
                case "P_4302":
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(409, 1) || WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(413, 1))
                        return false;// R3 är inte tillåten
                    break;
                // This group conflicts with any one of forms 410, 418, 415 and 411 at multiple 1.
                case "P_4313":
                case "P_4313NY":
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(410, 1) || WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(418, 1) || WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(415, 1) || WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(411, 1))
                        return false;// R3 är inte tillåten
                    break;

                default:
                    return true;
            }
            // Reached by every case whose conflict test did not fire.
            return true;
        }

        /// <summary>
        /// Prints the active page of the form active now. It repeats the menu's serie-1 and
        /// FormNo-above-2 test against the current ActiveForm, so it does nothing if the active
        /// form changed to a non-qualifying one after the menu was built.
        /// </summary>
        private void PrintForm(object sender, RoutedEventArgs e)
        {
            if (WinSkattMainClass.WinSkattMain.Instance.ActiveForm == null)
                return;

            long formNo = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.FormNo;

            if (ApplicationInfo.FormInfo.GetSerie(formNo) == 1 && formNo > 2)
            {
                WinSkattMainClass.WinSkattMain.Instance.PrintCurrentForm(false, WinSkattMainClass.WinSkattMain.Instance.ActiveForm.PageNo);
            }
        }

        /// <summary>
        /// Moves keyboard focus in the given direction until it lands on a focusable TextBox, then
        /// selects that box's whole text. If focus reaches a ContentControl or leaves the active
        /// form's canvas, it wraps instead: Next goes to the first open field, and every other
        /// direction goes to the last. Focus landing on a RichTextBox stops the walk without
        /// selecting text. A move that fails on a control other than a TextBox also stops it.
        /// </summary>
        public static void FocusNextCtrl(FocusNavigationDirection direction)
        {
            if ((WinSkattMainClass.WinSkattMain.Instance.ActiveForm).GetType() == typeof(long))
                return;

            // Saved before any move so that the wrap helpers can hand focus back to it when the
            // form has no open field.
            UIElement lastFocusedControl = Keyboard.FocusedElement as UIElement;
            FocusNavigationDirection focusDirection = direction;
            // MoveFocus takes a TraversalRequest as its argument.
            TraversalRequest request = new TraversalRequest(focusDirection);

            // Gets the element with keyboard focus.
            UIElement elementWithFocus = null;

            do
            {
                elementWithFocus = Keyboard.FocusedElement as UIElement;
                bool moved = false;
                // A Hyperlink is a content element, not a UIElement, so the cast above yields null
                // and it needs its own MoveFocus call.
                if (elementWithFocus == null)
                {
                    if (Keyboard.FocusedElement.GetType() == typeof(Hyperlink))
                        moved = ((Hyperlink)Keyboard.FocusedElement).MoveFocus(request);
                }
                else
                {
                    // Change keyboard focus.
                    moved = elementWithFocus.MoveFocus(request);
                }


                // && binds tighter than ||, so this fires when focus sits exactly on a
                // ContentControl, or when focus is on any UIElement that is not inside the active
                // canvas.
                if (Keyboard.FocusedElement.GetType() == typeof(ContentControl) || Keyboard.FocusedElement is UIElement && !WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.IsAncestorOf(Keyboard.FocusedElement as UIElement))
                {
                    if (direction == FocusNavigationDirection.Next)
                        SetFocusOnFirstOpenField(lastFocusedControl);
                    else
                        SetFocusOnLastOpenField(lastFocusedControl);

                    return;
                }
                // A RichTextBox is accepted as a stopping point. It is refocused but gets no
                // SelectAll.
                if (Keyboard.FocusedElement.GetType() == typeof(RichTextBox))
                {
                    RichTextBox myrt = (RichTextBox)((Keyboard.FocusedElement) as UIElement);
                    myrt.Focus();
                    return;
                }
                // Focus that cannot move on from a control other than a TextBox ends the loop.
                if (!moved && Keyboard.FocusedElement.GetType() != typeof(TextBox))
                    return;
            } while (Keyboard.FocusedElement.GetType() != typeof(TextBox) || !((Keyboard.FocusedElement) as System.Windows.Controls.TextBox).Focusable);
            // The loop only exits here when focus is on a focusable TextBox. Selecting all of its
            // text lets typing replace the existing value.
            TextBox mytx = (TextBox)((Keyboard.FocusedElement) as UIElement);
            mytx.Focus();
            mytx.SelectAll();
        }

        /// <summary>
        /// Scans the active form's CtrlList, resolves each entry to a control on the canvas, and
        /// focuses the visible, editable, focusable, enabled TextBox or RichTextBox with the
        /// highest TabIndex. Each name is tried first with the current form mode appended, then
        /// without it. For example, canvas "P_1", entry 12 and mode "M" first look up "P_1_12_M"
        /// and then "P_1_12". On a tie the earlier entry wins, because the comparison is strict. If
        /// no candidate is found, focus returns to lastFocusedControl.
        /// </summary>
        public static void SetFocusOnLastOpenField(UIElement lastFocusedControl)
        {
            TextBox textbox = null;
            RichTextBox richtextbox = null;
            // Starting at int.MinValue lets any TabIndex, including negative ones, become the
            // first candidate.
            int maxtabindex = int.MinValue;
            int foundCtrlIndex = 0;
            bool textok = false;
            bool rtok = false;

            string ctrlname = "";
            object ctrltest = null;
            int ctrlCnt = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.CtrlList.Count;

            for (int i1 = 0; i1 < ctrlCnt; i1++)
            {
                ctrlname = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.Name + "_" + (WinSkattMainClass.WinSkattMain.Instance.ActiveForm.CtrlList[i1].name).ToString();
                if (FormMode.StaticInstance.CurrentFormMode.Length != 0)
                    ctrlname += "_" + FormMode.StaticInstance.CurrentFormMode;

                ctrltest = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.FindName(ctrlname);

                if (ctrltest == null)
                {
                    ctrlname = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.Name + "_" + (WinSkattMainClass.WinSkattMain.Instance.ActiveForm.CtrlList[i1].name).ToString();
                    ctrltest = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.FindName(ctrlname);
                }

                // An entry whose name resolves to nothing, or to another control type, fails both
                // casts and is skipped.
                textbox = ctrltest as System.Windows.Controls.TextBox;
                if (textbox != null)
                {
                    if (textbox.IsVisible && textbox.IsReadOnly == false && textbox.Focusable && textbox.IsEnabled)
                    {
                        int tabinx = textbox.TabIndex;
                        // The comparison is strictly greater, so of two fields with TabIndex 7 the
                        // one earlier in CtrlList is kept.
                        if (tabinx > maxtabindex)
                        {
                            maxtabindex = tabinx;
                            foundCtrlIndex = i1;
                            textok = true;
                            rtok = false;
                        }
                    }
                }
                richtextbox = ctrltest as RichTextBox;
                if (richtextbox != null)
                {
                    if (richtextbox.IsVisible && richtextbox.IsReadOnly == false && richtextbox.Focusable && richtextbox.IsEnabled)
                    {
                        int tabinx = richtextbox.TabIndex;
                        if (tabinx > maxtabindex)
                        {
                            maxtabindex = tabinx;
                            foundCtrlIndex = i1;
                            // The two flags are kept exclusive, so the later winner decides which
                            // control type is focused below.
                            rtok = true;
                            textok = false;
                        }
                    }
                }
            }
            // After the loop, ctrltest holds the last entry scanned, not the winner, so the
            // winner's name is resolved again with the same mode-then-plain lookup.
            if (textok || rtok)
            {
                ctrlname = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.Name + "_" + (WinSkattMainClass.WinSkattMain.Instance.ActiveForm.CtrlList[foundCtrlIndex].name).ToString();
                if (FormMode.StaticInstance.CurrentFormMode.Length != 0)
                    ctrlname += "_" + FormMode.StaticInstance.CurrentFormMode;

                ctrltest = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.FindName(ctrlname);

                if (ctrltest == null)
                {
                    ctrlname = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.Name + "_" + (WinSkattMainClass.WinSkattMain.Instance.ActiveForm.CtrlList[foundCtrlIndex].name).ToString();
                    ctrltest = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.FindName(ctrlname);
                }
            }

            if (textok)
            {
                textbox = ctrltest as System.Windows.Controls.TextBox;
                // Focus is requested only when the box does not already have it, but its text is
                // selected either way.
                if (!textbox.IsFocused)
                    textbox.Focus();
                textbox.SelectAll();
            }
            else if (rtok)
            {
                richtextbox = ctrltest as RichTextBox;
                richtextbox.Focus();
            }
            else
            {
                // The form has no open field, so focus goes back to the control that held it
                // before FocusNextCtrl started moving it.
                lastFocusedControl.Focus();
            }
        }

        /// <summary>
        /// Mirror of SetFocusOnLastOpenField that picks the lowest TabIndex instead. It differs in
        /// two ways: a TextBox must also have a non-null Background, which a RichTextBox does not
        /// need, and a candidate with TabIndex 1 ends the scan at once. Because of that early stop,
        /// a later control with TabIndex 0 or a negative TabIndex is never considered once a
        /// TabIndex-1 field has been found.
        /// </summary>
        public static void SetFocusOnFirstOpenField(UIElement lastFocusedControl)
        {
            TextBox textbox = null;
            RichTextBox richtextbox = null;
            int mintabindex = int.MaxValue;
            int foundCtrlIndex = 0;
            bool textok = false;
            bool rtok = false;

            string ctrlname = "";
            object ctrltest = null;
            int ctrlCnt = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.CtrlList.Count;

            for (int i1 = 0; i1 < ctrlCnt; i1++)
            {
                ctrlname = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.Name + "_" + (WinSkattMainClass.WinSkattMain.Instance.ActiveForm.CtrlList[i1].name).ToString(System.Globalization.CultureInfo.InvariantCulture);
                if (FormMode.StaticInstance.CurrentFormMode.Length != 0)
                    ctrlname += "_" + FormMode.StaticInstance.CurrentFormMode;

                ctrltest = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.FindName(ctrlname);

                if (ctrltest == null)
                {
                    ctrlname = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.Name + "_" + (WinSkattMainClass.WinSkattMain.Instance.ActiveForm.CtrlList[i1].name).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    ctrltest = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.FindName(ctrlname);
                }

                textbox = ctrltest as System.Windows.Controls.TextBox;
                if (textbox != null)
                {
                    // The Background test applies to TextBoxes only, so a TextBox whose Background
                    // is null cannot be picked here, while the last-field search still accepts it.
                    if (textbox.IsVisible && textbox.IsReadOnly == false && textbox.Focusable && textbox.IsEnabled && textbox.Background != null)
                    {
                        int tabinx = textbox.TabIndex;

                        if (tabinx < mintabindex)
                        {
                            mintabindex = tabinx;
                            foundCtrlIndex = i1;
                            textok = true;
                            rtok = false;
                            // For example, if entries have TabIndex 3, 1 and 0, the scan stops at
                            // 1 and the field with 0 is never reached.
                            if (tabinx == 1)
                                break;
                        }

                    }
                }
                richtextbox = ctrltest as RichTextBox;
                if (richtextbox != null)
                {
                    if (richtextbox.IsVisible && richtextbox.IsReadOnly == false && richtextbox.Focusable && richtextbox.IsEnabled)
                    {
                        int tabinx = richtextbox.TabIndex;
                        if (tabinx < mintabindex)
                        {
                            mintabindex = tabinx;
                            foundCtrlIndex = i1;
                            rtok = true;
                            textok = false;
                            if (tabinx == 1)
                                break;
                        }
                    }
                }

            }
            // ctrltest holds the last entry scanned, not the winner, so the winning entry's name
            // is looked up again.
            if (textok || rtok)
            {
                ctrlname = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.Name + "_" + (WinSkattMainClass.WinSkattMain.Instance.ActiveForm.CtrlList[foundCtrlIndex].name).ToString(System.Globalization.CultureInfo.InvariantCulture);
                if (FormMode.StaticInstance.CurrentFormMode.Length != 0)
                    ctrlname += "_" + FormMode.StaticInstance.CurrentFormMode;

                ctrltest = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.FindName(ctrlname);

                if (ctrltest == null)
                {
                    ctrlname = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.Name + "_" + (WinSkattMainClass.WinSkattMain.Instance.ActiveForm.CtrlList[foundCtrlIndex].name).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    ctrltest = WinSkattMainClass.WinSkattMain.Instance.ActiveForm.Canvas.FindName(ctrlname);
                }
            }

            if (textok)
            {
                textbox = ctrltest as System.Windows.Controls.TextBox;
                if (!textbox.IsFocused)
                    textbox.Focus();
                textbox.SelectAll();
            }
            else if (rtok)
            {
                richtextbox = ctrltest as RichTextBox;
                richtextbox.Focus();
            }
            else
            {
                lastFocusedControl.Focus();
            }
        }

        /// <summary>
        /// Opens a PDF named after the clicked Image's Tag, found under Resources\PDF in the
        /// application path. For example, a Tag of "K4" opens ...\Resources\PDF\K4.pdf through
        /// Process.Start. Any exception, whether a missing file, no associated viewer or a sender
        /// that is not an Image, is discarded, and the user sees nothing.
        /// </summary>
        private void ShowBook(object sender, RoutedEventArgs e)
        {
            try
            {
                string path = WinSkattMainClass.WinSkattMain.Instance.ApplicationPath + @"\Resources\PDF\";
                Process.Start(path + (sender as Image).Tag.ToString() + ".pdf");
            }
            catch { }
        }

        /// <summary>
        /// Returns true when the upper-case formName may not be opened now. Listed always-open
        /// names return false, and any name not listed returns true. Grouped names are blocked when
        /// certain forms have any multiple (GetFirstMultNo not 0), or, for some groups, when
        /// pension holds. P_2S and P_R2 fall through to the final check. skip removes only the
        /// checks on forms 203, 202 and 191.
        /// </summary>
        private bool IsFormBlocked(string formName, bool skip = false)
        {
            // pension holds when form 198 exists at its first multiple number. It is computed once
            // and used by several cases below.
            bool pension = WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(198, WinSkattMainClass.WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(198));

            switch (formName)
            {
                case "P_SBCU":
                case "P_SBNE":
                case "P_BRFAVG":
                case "P_K10M":
                    return false;
                case "P_2S":
                    break;
                case "P_R2":
                    break;
                case "P_EGEN":
                case "P_MOMS":
                case "P_N8":
                case "P_N7":
                case "P_N4":
                case "P_N3B":
                case "P_K8":
                case "P_K7":
                case "P_BUFS":
                case "P_BUFL":
                case "P_BUFI":
                case "P_BUFH":
                case "P_IXTEREN":
                case "P_BPBF":
                case "P_BPFAB":
                case "P_BAR":
                case "P_BAAHB":
                case "P_BAAB":
                case "P_1150":
                case "P_1233":
                case "P_1110R":
                case "P_1110J":
                case "P_1212":
                case "P_1200":
                case "P_BAA":
                case "P_KU10":
                case "P_KUSAM":
                case "P_KU31":
                case "P_KU20":
                case "P_KU25":
                case "P_UTDELUTRYMME":
                case "P_UTDELUTRYMME2":
                case "P_LONEKRAV":
                case "P_KL":
                case "P_FR":
                case "P_RU":
                case "P_K2":
                case "P_K4":
                case "P_K5":
                case "P_K6":
                case "P_K10":
                case "P_K10A":
                case "P_K12":
                case "P_K13":
                case "P_K15A":
                case "P_K15B":
                case "P_2197":
                case "P_2198":
                case "P_2199":
                case "P_2110B":
                case "P_NE":
                case "P_NEA":
                case "P_2150":
                case "P_N3A":
                case "P_2196":
                case "P_T1":
                case "P_T2":
                case "P_BAT":
                case "P_BSA":
                case "P_BSU":
                case "P_BK10":
                case "P_BFU":
                case "P_BNE":
                case "P_BRE":
                case "P_FN6":
                case "P_BJB":
                case "P_SB2":
                case "P_SB1":
                case "P_1200F":
                case "P_BAAH":
                case "P_BPN":
                case "P_BBLS":
                case "P_BN6":
                case "P_BRN":
                case "P_BPF":
                case "P_4805":
                case "P_BBF":
                case "P_BPR":
                case "P_BPJ":
                case "P_4805NY":
                case "P_LON":
                case "P_BSKA":
                case "P_BSK":
                case "P_BDF":
                case "P_BR":
                case "P_4893":
                case "P_4620":
                case "P_4813":
                case "P_2191":
                case "P_2192":
                case "P_FOLJEBREVREKO":
                case "P_ANVANDARINFO":
                case "P_R22":
                case "P_BJA":
                case "P_DEBABHB":
                case "P_DEBFYS":
                case "P_4305":
                case "P_4318":
                case "P_4350":
                case "P_4303":
                case "P_2320":
                case "P_KOMP":
                case "P_BN":
                case "P_BNM":
                case "P_BERAKNINGSHJALP":

                    return false;
                case "P_3":
                case "P_3SU":
                case "P_4313":
                case "P_4313NY":
                    if (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(410) != 0 || WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(418) != 0 || WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(411) != 0 || WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(415) != 0)
                        return true;
                    return false;

                // This group is blocked when form 409 or 413 has any multiple. pension does not
                // apply to it.
                case "P_1M":
                case "P_1":
                case "P_4314":
                case "P_4314NY":
                case "P_4301":
                case "P_4302":
                case "P_4315":
                    if (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(409) != 0 || WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(413) != 0)
                        return true;
                    return false;
                case "P_2":
                case "P_4":
                case "P_4S":
                case "P_4DU":
                case "P_R4":
                case "P_2005":
                    if (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(410) != 0 || WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(418) != 0 || WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(411) != 0 || WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(415) != 0 || pension)
                        return true;
                    return false;

                case "P_R3":
                case "P_3S":
                    // && binds tighter than ||, so the form-203 test counts only when skip is
                    // false, while the grouped test always counts. For example, with skip true,
                    // form 203 present, none of 410, 418, 411 and 415 present and no pension, the
                    // result is false. IsValidCombo then rejects the name through its own 203
                    // check.
                    if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(203, 1) && skip == false || (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(410) != 0 || WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(418) != 0 || WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(411) != 0 || WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(415) != 0 || pension))
                        return true;
                    return false;
                case "P_3K":
                    // Same pattern as above: forms 202 and 191 count only when skip is false.
                    // Unlike P_R3 and P_3S, pension does not block P_3K.
                    if ((WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(202, 1) || WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(191, 1)) && skip == false || (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(410) != 0 || WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(418) != 0 || WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(411) != 0 || WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(415) != 0))
                        return true;
                    return false;

                default:
                    // Any name not listed is blocked, including a name in lower case, since every
                    // label is upper case.
                    return true;
            }

            // Reached only by P_2S and P_R2. They are blocked by any multiple of 604, 410, 418,
            // 411 or 415, or by pension.
            if (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(604) != 0 || WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(410) != 0 || WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(418) != 0 || WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(411) != 0 || WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(415) != 0 || pension)
                return true;
            return false;
        }

        /// <summary>
        /// Enables or disables each ribbon Button from the form name in its Tag, with skip false,
        /// so the checks on forms 203, 202 and 191 count here. The Tag is not upper-cased, so it
        /// must already match the upper-case case labels, or the button is disabled. The result
        /// reflects the forms present when the button loads and is not recomputed here when forms
        /// change later.
        /// </summary>
        private void Button_Loaded(object sender, RoutedEventArgs e)
        {
            ActiproSoftware.Windows.Controls.Ribbon.Controls.Button b = sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;

            if (IsFormBlocked(b.Tag.ToString(), false))
                b.IsEnabled = false;
            else
                b.IsEnabled = true;
        }
    }
}
