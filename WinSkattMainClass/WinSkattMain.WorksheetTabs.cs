/*
 * Manages the main window's worksheet tabs and the forms behind them. It decides which tab control
 * a form's tab goes into and at what position, and keeps tab order in step with the form manager's
 * sort order. It also builds the hover tooltip that lists a form's links and warnings, and removes
 * a form along with the references to it. Tab items are tied back to forms through their Name,
 * which is mapped to a worksheet number, and their Tag, which holds the multiplication number.
 * Form 1 gets special handling: it is pinned to the first form_tab position, and it is skipped
 * when deciding tab visibility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CoreMain;
using CoreEventManager;
using CoreTableModel;
using CoreFormModel;
using CoreBotManager;
using CoreFileSerializer;
using CommonWinSkattFunctions;
using CoreSharedResources;
using CoreUtilities;
using CoreWarningManager;

namespace WinSkattMainClass
{
    public partial class WinSkattMain : MainCore
    {
        #region "member functions"

        #region "public functions"

		#region "context panel"

		/// <summary>
		/// Walks the children of the rspContextPanel stack panel, treating each one as a wrap
		/// panel, and toggles the first button or popup button whose Name equals control. The type
		/// test compares GetType exactly, so subclasses of these two button types are not matched.
		/// Hiding uses Collapsed, so the button also gives up its layout space. If no element has
		/// that name, nothing changes.
		/// </summary>
		public void UpdateContextPanelButtonVisibility(string control, bool show)
		{
            ActiproSoftware.Windows.Controls.Ribbon.Controls.StackPanel tmpStackPanel = MainWindow.FindName("rspContextPanel") as ActiproSoftware.Windows.Controls.Ribbon.Controls.StackPanel;
            bool found = false;
            foreach (object tmpObj in tmpStackPanel.Children)
            {
                WrapPanel tmpWrapPanel = tmpObj as WrapPanel;
                foreach (object itemObj in tmpWrapPanel.Children)
                {
                    if (itemObj.GetType() == typeof(ActiproSoftware.Windows.Controls.Ribbon.Controls.Button))
                    {
                        ActiproSoftware.Windows.Controls.Ribbon.Controls.Button contextButton = itemObj as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
                        if (contextButton.Name == control)
                        {
                            if (show)
                                contextButton.Visibility = Visibility.Visible;
                            else
                                contextButton.Visibility = Visibility.Collapsed;

                            found = true;
                            // This break only leaves the inner wrap panel loop; the found flag
                            // checked after the loop stops the outer loop as well, so only the
                            // first matching element is changed.
                            break;
                        }
                    }
                    else if (itemObj.GetType() == typeof(ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupButton))
                    {
                        ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupButton contextPopupButton = itemObj as ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupButton;
                        if (contextPopupButton.Name == control)
                        {
                            if (show)
                                contextPopupButton.Visibility = Visibility.Visible;
                            else
                                contextPopupButton.Visibility = Visibility.Collapsed;

                            found = true;
                            break;
                        }
                    }
                }
                if (found)
                    break;
            }
		}

		#endregion /context panel

        #region "worksheet handling"
        
        /// <summary>
        /// Looks up the form by number and multiplication number and passes it on; if no form is
        /// found, the null is ignored by the overload below.
        /// </summary>
        public void TryDeleteWorksheetHistory(long formNo, long multNo)
        {
            Form form = FormModel.GetForm(formNo, multNo);
            TryDeleteWorksheetHistory(form);
        }
        
        public void TryDeleteWorksheetHistory(Form form)
        {
            if (form == null)
                return;

            // Acts only when an active form other than form 1 exists and the given form belongs to
            // series 1; then form (1,1) is removed from the core event manager's form-entered
            // registrations. The form passed in is not itself unregistered here.
            if (ActiveForm != null && ActiveForm.FormNo != 1 && form.SerieNo == 1)
            {
                CoreEventManager.EventManager.Instance.RemoveFromFormEntered(FormModel.GetForm(1, 1));
            }
        }
        #endregion /worksheet handling

        /// <summary>
        /// Returns false when the openinternetpage setting read from the application's registry
        /// settings key is exactly "1", and true for any other value.
        /// </summary>
        public override bool ShowInternetPage()
        {
            ModifyRegistry modReg = Instance.GetRegistry(@"Software\BL\BL Skatt\BL Skatt tax 2013\installningar");
            if (modReg.Read("openinternetpage") == "1")
                return false;
            return true;
        }

        #region "form handling"

        /// <summary>
        /// Picks the tab control by form series. FORMS series get a tab in form_tab, and their tab
        /// status is refreshed right away. The general forms listed in the inner switch also go to
        /// form_tab, but without the status update; every other general form goes to general_tab. A
        /// form of any other series gets no tab.
        /// </summary>
        public override void CreateTabItemToWorksheet(long formNo, long multNo)
		{
            switch ((FormInformation.FormInfo.Serie)CoreInfo.ApplicationInfo.FormInfo.GetSerie(formNo))
            {
                case FormInformation.FormInfo.Serie.FORMS:
                    base.CreateTabItemToWorksheet(formNo, multNo, "form_tab");
                    base.UpdateTabItemToWorksheetStatus(formNo, multNo, "form_tab");
                    break;
                case FormInformation.FormInfo.Serie.GENERALFORMS:
                    switch (formNo)
                    {
                        case 1:     //dagbok
                        case 125:   //skattebesked    
                        case 772:   //nek val
                        case 774:   //nek egen
                        case 775:   //nek utslag
                        case 785:   //SLFbetsedd
                        case 801:   //De nya skattebeskedsknapparna i Inkomstdeklarationen, En loss blankett
                        case 142:   //Lista bok
                            base.CreateTabItemToWorksheet(formNo, multNo, "form_tab");
                            break;
                        default:
                            base.CreateTabItemToWorksheet(formNo, multNo, "general_tab");
                            break;
                    }
                    break;
            }

		} 

		/// <summary>
		/// Computes the insertion index for a new tab. In form_tab, form 1 always gets index 0. For
		/// any other form, the target form and the forms behind each tab whose name maps to a
		/// nonzero worksheet number are sorted in form manager order. The target's index in that
		/// sorted list is returned. Example: tabs for forms A and C exist and new form B sorts
		/// between them, so the list becomes A, B, C and the result is 1. In any other tab control,
		/// general forms are appended at the end; every other case yields 0.
		/// </summary>
		public override int GetTabItemIndexPos(long formNo, long multNo, string tabItemName_1, TabControl tmpTabCtrl)
		{
            if (tmpTabCtrl.Name == "form_tab")
            {
                if (formNo == 1)
                    return 0;

                Form form = FormModel.GetForm(formNo, multNo);
                List<Form> form_list = new List<Form>();
                form_list.Add(form);
                foreach (TabItem tmpTabItem in tmpTabCtrl.Items)
                {
                    long tab_item_form_no = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tmpTabItem.Name.ToString());
                    if (tab_item_form_no != 0)
                    {
                        // The tab's Tag holds the multiplication number as text, so it is parsed
                        // here; a tag that is not a number makes long.Parse throw.
                        long tab_item_mult_no = long.Parse(tmpTabItem.Tag.ToString());
                        Form tmp_form = FormModel.GetForm(tab_item_form_no, tab_item_mult_no);
                        form_list.Add(tmp_form);
                    }
                }
                P_BILAGEHANTERARE.FormSorter.SortFormsByFormManagerOrder(form_list);
                for (int i = 0; i < form_list.Count; i++)
                {
                    Form tmp_form = form_list[i];
                    // Compared by reference, so the index returned is that of the exact form
                    // object fetched for the target above.
                    if (tmp_form == form)
                        return i;
                }
            }
            else if((FormInformation.FormInfo.Serie)CoreInfo.ApplicationInfo.FormInfo.GetSerie(formNo) == FormInformation.FormInfo.Serie.GENERALFORMS)
                return tmpTabCtrl.Items.Count;

			return 0;
		}

        /// <summary>
        /// Returns true as soon as any form in the model has one of the form numbers listed below;
        /// it returns false for an empty list or when none of them match.
        /// </summary>
        private bool PreliminarFormsExist()
        {
            for (int i = 0; i < Instance.FormModel.Formlist.Count; i++)
            {
                CoreFormModel.Form consumerItem = (CoreFormModel.Form)Instance.FormModel.Formlist[i];

                switch (consumerItem.FormNo)
                {
                    case 409:   //preL 2K förra året
                    case 413:   //preL 3K i år
                    case 420:   //preL din andel datasambruk
                    case 422:   //preL 3B i förra året
                    case 423:   //preL 3B i år
                    case 424:
                    case 426:   //preL k10S väntesamt
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reorders form_tab after the forms in formsMoved have changed place in the form manager
        /// order. Moved tabs are first detached. Each is then reinserted at the index its form
        /// takes in the sorted list of all forms that had tabs, while untouched tabs keep their
        /// relative order. Example: for tabs A, B, C, D with D moved before B, removing D leaves A,
        /// B, C. The sorted list is A, D, B, C, so D is inserted at index 1. An empty formsMoved or
        /// a missing form_tab returns without change.
        /// </summary>
        public void UpdateTabItemToWorksheetSort(List<Form> formsMoved)
        {
            if (formsMoved.Count == 0)
                return;

            TabControl tabControl = CoreSharedResources.ApplicationRoot.MainWindow.FindName("form_tab") as TabControl;
            if (tabControl == null)
                return;

            //Get tabItems to update and remove them from tabControl
            List<TabItem> tabItems = new List<TabItem>();
            List<Form> all_forms = new List<Form>();
            for (int i = 0; i < tabControl.Items.Count; i++)
            {
                TabItem tmpTabItem = (TabItem)tabControl.Items[i];
                long form_no = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tmpTabItem.Name.ToString());
                long mult_no = long.Parse(tmpTabItem.Tag.ToString());
                
                //Used below for getting the right list order, this is not nescesarily how the tab controll is currently sorted
                all_forms.Add(FormModel.GetForm(form_no, mult_no));

                //Check if tab has been moved and update it
                for (int j = 0; j < formsMoved.Count; j++)
                {
                    Form tmpForm = formsMoved[j];
                    if (tmpForm.FormNo == form_no && tmpForm.MultNo == mult_no)
                    {
                        tabItems.Add(tmpTabItem);
                        // The post-decrement keeps i on the same slot after the removal, so the
                        // tab that slides into that slot is still checked.
                        tabControl.Items.RemoveAt(i--);
                        break;
                    }
                }
            }

            //Get correct order for both tab items and forms
            P_BILAGEHANTERARE.FormSorter.SortFormsByFormManagerOrder(all_forms);

            //Insert updated tab items
            for (int i = 0; i < all_forms.Count; i++)
            {
                Form formToCompare = all_forms[i];

                for (int j = 0; j < tabItems.Count; j++)
                {
                    TabItem tmpTabItem = tabItems[j];
                    long form_no = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tmpTabItem.Name.ToString());
                    long mult_no = long.Parse(tmpTabItem.Tag.ToString());
                    Form tmp_form =  FormModel.GetForm(form_no, mult_no);

                    //Same form
                    if (formToCompare == tmp_form)
                    {
                        // Inserting at i works because, by the time i is reached, the slots before
                        // it already hold forms in sorted order. The tab is then dropped from the
                        // pending list so it is placed only once.
                        tabControl.Items.Insert(i, tmpTabItem);
                        tabItems.RemoveAt(j);
                        break;
                    }
                }
            }

            //Clear up
            all_forms.Clear();
            tabItems.Clear();
        }

		/// <summary>
		/// Only FORMS series tabs are removed from form_tab; for any other series this call leaves
		/// the tabs unchanged.
		/// </summary>
		public override void DeleteTabItemToWorksheet(long formNo, long multNo)
		{
            switch ((FormInformation.FormInfo.Serie)CoreInfo.ApplicationInfo.FormInfo.GetSerie(formNo))
            {
                case FormInformation.FormInfo.Serie.FORMS:
                    base.DeleteTabItemToWorksheet(formNo, multNo, "form_tab");
                    break;
                default:
                    break;
            }
		}

        /// <summary>
        /// Runs the same cleanup sequence as DeleteForm, but without its early return for forms
        /// 772, 774 and 775, so those forms can be removed through this path.
        /// </summary>
        public void DeleteFormSELVATO(long formNo, long multNo)
        {
            Form form = FormModel.GetForm(formNo, multNo);

            if (form == null)
                return;

            //Remove link if exists
            P_BILAGEHANTERARE.RemoveLinkOfForm(form, true);

            // delete the worksheets history
            TryDeleteWorksheetHistory(formNo, multNo);

            //remove Button Formsettings
            WinSkattEventManager.WinSkattEventManager.Instance.RemoveFromFormEntered(form);

            //Remove hjälpvariabler
            MainCore.BerakningshjalpObject.RemoveBerakningshjalp(form);

            for (int i = 0; i < base.FormModel.Formlist.Count; i++)
            {
                Form consumerItem = (Form)base.FormModel.Formlist[i];
                if (consumerItem.IsLinkedTo(form))
                {
                    consumerItem.RemoveLink(form);
                }
            }

            //Remove context knappstatus
            Instance.AppData.RemoveContextButtonStatus(formNo, multNo, "");

            //Remove contextpopup knappstatus
            Instance.AppData.RemoveContextPopupButtonStatus(formNo, multNo);

            // delete all worksheets
            FormModel.DeleteForm(form.FormNo, form.MultNo);
            IsDirty = true;
        }

		/// <summary>
		/// Removes, in this order, the form's own links, the form-1 registration handled by
		/// TryDeleteWorksheetHistory, the form's form-entered registration, its calculation
		/// helpers, links that other forms hold to it, and its stored context and popup button
		/// states. Only then is the form removed from the form model and IsDirty set.
		/// TryDeleteWorksheetHistory fetches the form again by number, so it must run while the
		/// form is still in the model. A missing form, and forms 772, 774 and 775, return with
		/// nothing changed.
		/// </summary>
		public override void DeleteForm(long formNo, long multNo)
		{
            Form form = FormModel.GetForm(formNo, multNo);

            if (form == null)
                return;

            // Kolla ifall du försöker ta bort nekb tom eller utslag
            if (formNo == 774 || formNo == 772 || formNo == 775)
            {
                return;
            }

            //Remove link if exists
            P_BILAGEHANTERARE.RemoveLinkOfForm(form, true);

            // delete the worksheets history
            TryDeleteWorksheetHistory(formNo, multNo);

            //remove Button Formsettings
            WinSkattEventManager.WinSkattEventManager.Instance.RemoveFromFormEntered(form);

            //Remove hjälpvariabler
            MainCore.BerakningshjalpObject.RemoveBerakningshjalp(form);

            // Every form in the model is checked, so if several forms are linked to the one being
            // deleted, each of those links is removed.
            for (int i = 0; i < base.FormModel.Formlist.Count; i++)
            {
                Form consumerItem = (Form)base.FormModel.Formlist[i];
                if (consumerItem.IsLinkedTo(form))
                {
                    consumerItem.RemoveLink(form);
                }
            }

            //Remove context knappstatus
            Instance.AppData.RemoveContextButtonStatus(formNo, multNo, "");

            //Remove contextpopup knappstatus
            Instance.AppData.RemoveContextPopupButtonStatus(formNo, multNo);

            // delete all worksheets
            FormModel.DeleteForm(form.FormNo, form.MultNo);
            IsDirty = true;
		}

        /// <summary>
        /// Return all text to a worksheet that should be visible to the user in the destignated language.
        /// </summary>
        public override string GetTabItemToWorksheetText(long formNo, long multNo)
		{
            // Only FORMS series have a visible name, built from the worksheet name for formNo;
            // every other series returns an empty string.
            switch ((FormInformation.FormInfo.Serie)CoreInfo.ApplicationInfo.FormInfo.GetSerie(formNo))
            {
                case FormInformation.FormInfo.Serie.FORMS:
                    return CoreInfo.ApplicationInfo.FormInfo.GetVisualFormName(CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(formNo));
                default:
                    return "";
            }
		}

        /// <summary>
        /// For FORMS series this shows general form (1,1); any other series does nothing.
        /// </summary>
        public override void ShowWorksheetHandler(long formNo)
        {
            switch ((FormInformation.FormInfo.Serie)CoreInfo.ApplicationInfo.FormInfo.GetSerie(formNo))
            {
                case FormInformation.FormInfo.Serie.FORMS:
                    ShowGeneralForm(1, 1);
                    break;
                default:
                    break;
            }
        }

        #endregion /form handling

        /// <summary>
        /// Builds the hover tooltip for a tab header. The sender must be a Grid whose parent is the
        /// TabItem, and that tab's Tag must hold a boxed long, because it is cast directly here
        /// rather than parsed. For FORMS series, the tooltip names the linked forms, or says the
        /// form is a main form or an unlinked form. A footer with an icon, a coloured header and
        /// the message is added when the warning manager returns warning text. Other series get no
        /// tooltip.
        /// </summary>
        public override void TabItemToFormMouseEnter(object sender, MouseEventArgs e)
        {
            Grid tabItemLabel = sender as Grid;
            TabItem tmpTabItem = tabItemLabel.Parent as TabItem;

            // Set duration to a high number because the tooltip will not close automatically if the user has hovered over the header during the creation of this event.
            ToolTipService.SetShowDuration(tabItemLabel, 3600000);

            Form form = FormModel.GetForm(CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(tmpTabItem.Name), (long)tmpTabItem.Tag);
            if (form == null)
                return;

            switch ((FormInformation.FormInfo.Serie)CoreInfo.ApplicationInfo.FormInfo.GetSerie(form.FormNo))
            {
                case FormInformation.FormInfo.Serie.FORMS:

                    // don't visualize for formSettings (formNo 354)
                    if (form.FormNo == 354)
                        return;

                    string tooltipDescription = "";
                    string descriptionText = "";

                        // Each link string is split on the dash. The part before it is used as a
                        // form number, and the part after it as the first argument to
                        // GetFormEnclNoInternal. Example: "12-3" calls GetFormEnclNoInternal(3, 1,
                        // 12). The name shown is then taken from form 12, using the multiplication
                        // number of the form found.
                        if (form.HasLink())
                        {
                            string[] links = form.GetLinks();
                            descriptionText += (descriptionText.Length == 0 ? "" : "\n") +  "Kopplad till: ";

                            long linked_multNo = 1;

                            Form linked_form;
                            string linked_header;
                            for (int i = 0; i < links.Length; i++)
                            {

                                long multiplecationNo = long.Parse(links[i].Split('-')[1]);
                                linked_form = FormModel.GetFormEnclNoInternal(multiplecationNo, 1, long.Parse(links[i].Split('-')[0]));
                                // A link whose target cannot be found adds no name to the
                                // description.
                                if (linked_form != null)
                                {
                                    linked_multNo = linked_form.MultNo;
                                    linked_header = CoreInfo.ApplicationInfo.FormInfo.GetVisualFormName(CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(FormModel.GetForm(long.Parse(links[i].Split('-')[0]), linked_multNo).FormNo));
                                    descriptionText += linked_header;
                                    if (i != links.Length - 1)
                                        descriptionText += ", ";
                                }
                            }
                        }
                        else if (CoreInfo.ApplicationInfo.FormInfo.IsMainForm(form.FormNo))
                            descriptionText += (descriptionText.Length == 0 ? "" : "\n") + "Huvudbilaga.";
                        else
                            descriptionText += (descriptionText.Length == 0 ? "" : "\n") +  "Okopplad bilaga.";

                        tooltipDescription += descriptionText;

                        ActiproSoftware.Windows.Controls.Ribbon.Controls.ScreenTip tooltip = new ActiproSoftware.Windows.Controls.Ribbon.Controls.ScreenTip();
                        tooltip.Header = "Bilaga " + GetTabItemToWorksheetText(form.FormNo, form.MultNo);
                        tooltip.Description = tooltipDescription;
                        // When the warning text is empty, no footer is built and the tooltip shows
                        // only the header and the link description.
                        string warningText = WarningManager.Instance.GetWarningTooltip(form.FormNo, form.MultNo);

                        //set new custom tooltip with warning information
                        if (warningText.Length != 0)
                        {
                            StackPanel imageTextStackPanel = new StackPanel();
                            imageTextStackPanel.Orientation = Orientation.Horizontal;
                            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                            image.Width = 16;
                            image.Height = 16;
                            TextBlock headerTooltipTextBlock = new TextBlock();
                            TextBlock messageTooltipTextBlock = new TextBlock();

                            // Error gets the red "Fel" header and the error icon; any other
                            // warning type gets the yellow "Varning" styling and the warning icon.
                            if (WarningManager.Instance.GetWarningType(form.FormNo, form.MultNo) == WarningManager.FormWarningType.Error)
                            {
                                headerTooltipTextBlock.Text = "Fel";
                                headerTooltipTextBlock.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 194, 64, 58));
                                string errorPath = "pack://application:,,,/GaltaTra;component/Resources/Images/fel_64.png";
                                ImageSource source = new System.Windows.Media.ImageSourceConverter().ConvertFromString(errorPath) as ImageSource;
                                image.Source = source;
                            }
                            else
                            {
                                string warningPath = "pack://application:,,,/GaltaTra;component/Resources/Images/varning_64.png";
                                ImageSource source = new System.Windows.Media.ImageSourceConverter().ConvertFromString(warningPath) as ImageSource;
                                image.Source = source;
                                headerTooltipTextBlock.Text = "Varning";
                                headerTooltipTextBlock.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 250, 198, 28));
                            }

                            messageTooltipTextBlock.Text = warningText;

                            StackPanel textStackPanel = new StackPanel();
                            imageTextStackPanel.Children.Add(image);
                            textStackPanel.Children.Add(headerTooltipTextBlock);
                            textStackPanel.Children.Add(messageTooltipTextBlock);
                            imageTextStackPanel.Children.Add(textStackPanel);

                            tooltip.Footer = imageTextStackPanel;
                        }

                        // Doubles the ScreenTip's current width before it is attached to the
                        // header grid.
                        tooltip.Width *= 2;
                        tabItemLabel.ToolTip = tooltip;
                    break;
                default:
                    // Setting null removes a tooltip that may have been assigned to this header
                    // earlier, so tabs of other series show none.
                    tabItemLabel.ToolTip = null;
                    break;
            }
        }

        /// <summary>
        /// Shows the FORM and OVRIGA tab items only when the model holds at least one form of
        /// sub-series SINGLE_FILE and at least one of sub-series SERIE_4; these may be different
        /// forms. Form 1 is skipped in this scan. In every other case, including an empty form
        /// list, both items are set to Hidden, which keeps their layout space, unlike Collapsed.
        /// </summary>
        public void UpdateTabItemVisibility(long formNo, long multNo)
        {
            bool single_file = false;
            bool serie_4 = false;
            for (int i = 0; i < FormModel.Formlist.Count; i++)
            {
                Form tmpForm = FormModel.Formlist[i] as Form;
                if (tmpForm.FormNo != 1)
                {
                    if (FormInformation.FormInfo.GetSubSerie(tmpForm.FormNo) == FormInformation.FormInfo.SubSerie.SINGLE_FILE)
                        single_file = true;
                    if (FormInformation.FormInfo.GetSubSerie(tmpForm.FormNo) == FormInformation.FormInfo.SubSerie.SERIE_4)
                        serie_4 = true;
                }
            }

            if (single_file)
            {
                if (serie_4)
                {
                    SetupTabItemVisibility("FORM", Visibility.Visible);
                    SetupTabItemVisibility("OVRIGA", Visibility.Visible);
                    return;
                }
            }

            SetupTabItemVisibility("FORM", Visibility.Hidden);
            SetupTabItemVisibility("OVRIGA", Visibility.Hidden);
        }

        #endregion

        #endregion
    }
}
