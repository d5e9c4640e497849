/*
 * Base class for worksheet pages. It adds page lifecycle hooks, insert/delete-row popup menus over
 * groups of repeating control rows, a tool that writes a popup-menu setup out as source text, and
 * helpers that build temporary worksheet objects. PreProcessForm registers the popup menus for the
 * current form and page. ProcessRightMouseButtonDown matches a right-clicked control against up to
 * three popup groups, inserts or deletes a row, and then re-sums the active worksheet. The static
 * SetupTemporary methods and CleanTemporary share one saved slot and swap the target manager's
 * mainFormInstance, so call CleanTemporary after each Setup call and before the next one.
 * Subclasses fill in empty virtual hooks such as SumAll.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using CoreMainForm;
using CoreSharedResources.Dialogs;
using Forms;
using System.Windows.Media;
using System.Windows.Documents;



namespace CommonWinSkattFunctions
{
    public class WinSkattFormWorksheet: WinSkattForm
    {
        /// <summary>
        /// Set by AddElementToPopupMenuString and shown with a green border. CreatePopupMenuString
        /// compares the trailing number of its name with the first listed element's to get the row
        /// step.
        /// </summary>
        public object PopupMenuString_CounterElement;
        /// <summary>
        /// Text box written as the end element of the generated InitializePopupMenu call, shown
        /// with a blue border. Choosing a new one resets the old one's border to white.
        /// </summary>
        public object PopupMenuString_EndElement;
        /// <summary>
        /// Text boxes toggled in and out by AddElementToPopupMenuString and marked red while
        /// listed. Their order is the argument order written by CreatePopupMenuString, and the
        /// first one anchors the step.
        /// </summary>
        public List<object> PopupMenuString_ElementList = new List<object>();


        /// <summary>
        /// First of three parallel popup groups. ProcessRightMouseButtonDown checks group 1, then
        /// 2, then 3, and acts on the first group whose elements, step sizes and end element
        /// contain the clicked control. The fields stay null until assigned, and CleanTemporary
        /// nulls them again on temporary forms.
        /// </summary>
        public long[] PopupMenu1Elements = null;
        public long PopupMenu1EndElement = 0;
        public long[] PopupMenu1StepSize = null;
        /// <summary>
        /// Copied to temporary forms with the rest of the group but not read in this class.
        /// </summary>
        public bool PopupMenu1Used = false;

        public long[] PopupMenu2Elements = null;
        public long PopupMenu2EndElement = 0;
        public long[] PopupMenu2StepSize = null;
        public bool PopupMenu2Used = false;

        public long[] PopupMenu3Elements = null;
        public long PopupMenu3EndElement = 0;
        public long[] PopupMenu3StepSize = null;
        public bool PopupMenu3Used = false;



        /// <summary>
        /// The mainFormInstance value saved by the latest SetupTemporary call and put back by
        /// CleanTemporary. It is one static slot shared by all worksheets, so a second Setup call
        /// before cleaning replaces what the first one saved.
        /// </summary>
        private static MainForm setupTemporaryHelper;


        //
        // Constructor
        //
        public WinSkattFormWorksheet(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
            // Every newly constructed worksheet, temporary ones included, becomes the target
            // manager's mainFormInstance. The SetupTemporary methods depend on this and reassign
            // the slot right after they create their form.
            CoreMainForm.MainForm.InitializePopupMenuTargetManager.mainFormInstance = this;
        }


        /// <summary>
        /// Runs base preprocessing and SetHeader on every call. Only when IsFarProcess is false
        /// does it touch the UI: zoom, popup menus, warnings for this form, mult and page,
        /// calculation-helper elements and cross-over lines.
        /// </summary>
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            SetHeader();

            if (IsFarProcess == false)
            {
                WinSkattMainClass.WinSkattMain.Instance.UpdateZoom();

                // Rebuilds the popup registrations for this page. SetupInfogaTaBortPopupMenu
                // clears the target manager first, so groups from a previous page do not carry
                // over.
                SetupInfogaTaBortPopupMenu(FormNo, PageNo);

                CoreWarningManager.WarningManager.Instance.UpdateCurrentForm(this.FormNo, MultNo, PageNo);

                WinSkattMainClass.WinSkattMain.Instance.SetupBerakningshjalpUIElements(Canvas);

                // Draws cross-over lines from the model page that matches this FormNo, MultNo and
                // PageNo. PostProcessForm clears them, and ProcessControl redraws them when a
                // linked control changes.
                WinSkattMainClass.WinSkattMain.CCrossOverLineUIElementManager.Setup(this, Canvas, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(FormNo, MultNo).GetPage(PageNo));
            }

            return 0;
        }

        public override int PostProcessForm()
        {
            base.PostProcessForm();

            // Removes the lines drawn in PreProcessForm before the tab status is refreshed, the
            // same refresh FormFinishedCheckboxClicked performs.
            WinSkattMainClass.WinSkattMain.CCrossOverLineUIElementManager.Clear(Canvas, null);

            WinSkattMainClass.WinSkattMain.Instance.UpdateTabItemToWorksheetStatus(FormNo, MultNo);

            return 0;
        }


        /// <summary>
        /// After base handling, the rest applies only on a form's first page, where PageNo equals
        /// FormNo * 1000. For FormNo 225 that is page 225000; page 225005 returns at once.
        /// </summary>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            // inkommande blankett
            if (this.FormNo * 1000 != this.PageNo)
            {
                return 0;
            }

            // A control number is the page number times 1000 plus a local number. For example,
            // controlNo 225000888 on page 225000 gives 225000888 - 225000000 = 888.
            long localControlNo = controlNo - PageNo * 1000;

            switch (localControlNo)
            {
                //888 = finished markbox
                case 888:
                    FormFinishedCheckboxClicked(controlNo);
                    break;
            }


            // Each entry holds two control numbers at indexes 0 and 1. If the changed control
            // matches either one, the lines are rebuilt from the model so they follow the new
            // values. Several matching entries cause several rebuilds.
            List<long[]> list = WinSkattMainClass.WinSkattMain.CCrossOverLineUIElementManager.GetList();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i][0] == controlNo || list[i][1] == controlNo)
                {
                    WinSkattMainClass.WinSkattMain.CCrossOverLineUIElementManager.Setup(this, Canvas, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(FormNo, MultNo).GetPage(PageNo));
                }
            }
            list.Clear();

            return 0;
        }


        /// <summary>
        /// Right-click handler. It returns 1 unless an insert runs, in which case it returns
        /// InsertRow's result. Control 0 does nothing, choice 1 inserts, choice 2 deletes, and any
        /// other choice leaves the rows alone.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            ProcessButtonClicked(controlNo);
            int result = 1;

            switch (controlNo)
            {
                case 0:
                    break;
                default:
                    // Groups are tried in order and only the first match acts, so a control listed
                    // in two groups is handled by the lower-numbered one.
                    if (IsControlNoIn(controlNo, PopupMenu1StepSize, PopupMenu1EndElement, PopupMenu1Elements))
                    {
                        if (choice == 1)
                        {
                            result = InsertRow(PopupMenu1Elements, controlNo, PopupMenu1StepSize, PopupMenu1EndElement);
                        }
                        else if (choice == 2)
                        {
                            // DeleteRow's outcome is not captured, so a delete leaves the result
                            // at 1.
                            DeleteRow(PopupMenu1Elements, controlNo, PopupMenu1StepSize, PopupMenu1EndElement);
                        }
                    }
                    else if (IsControlNoIn(controlNo, PopupMenu2StepSize, PopupMenu2EndElement, PopupMenu2Elements))
                    {
                        if (choice == 1)
                        {
                            result = InsertRow(PopupMenu2Elements, controlNo, PopupMenu2StepSize, PopupMenu2EndElement);
                        }
                        else if (choice == 2)
                        {
                            DeleteRow(PopupMenu2Elements, controlNo, PopupMenu2StepSize, PopupMenu2EndElement);
                        }
                    }
                    else if (IsControlNoIn(controlNo, PopupMenu3StepSize, PopupMenu3EndElement, PopupMenu3Elements))
                    {
                        if (choice == 1)
                        {
                            result = InsertRow(PopupMenu3Elements, controlNo, PopupMenu3StepSize, PopupMenu3EndElement);
                        }
                        else if (choice == 2)
                        {
                            DeleteRow(PopupMenu3Elements, controlNo, PopupMenu3StepSize, PopupMenu3EndElement);
                        }
                    }
                    break;
            }


            // Runs after every right-click, even on control 0. It re-sums the active worksheet
            // through a temporary form that carries the worksheet's popup state; CleanTemporary
            // then restores the saved mainFormInstance and drops the temporary references.
            WinSkattFormWorksheet worksheet = SetupTemporary(WinSkattMainClass.WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet);
            worksheet.SumAll();
            CleanTemporary(worksheet);

            return result;
        }


        //
        // Workaround until WinSkatt is uncoupled from Former.
        //
        public virtual void GetValueFromForm(long index) { }

        /// <summary>
        /// Returns null unless a subclass supplies context-button items.
        /// </summary>
        public virtual string[] GetContextButtonPopupItems() { return null; }


        /// <summary>
        /// Empty by default. Worksheets with calculated fields override it, as P_18A_1 does, and
        /// ProcessRightMouseButtonDown calls it after row changes.
        /// </summary>
        public virtual void SumAll(){}


        /// <summary>
        /// Adds the P_ prefix only when the name contains no P_ anywhere, so "18A_1" is looked up
        /// as "P_18A_1". A name with P_ in any position is passed through unchanged.
        /// </summary>
        public long GetFormNoFromHyperlinkText(string formName)
        {
            if (!formName.Contains("P_")) { formName = formName.Insert(0, "P_"); }
            return CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(formName);
        }


        /// <summary>
        /// Only a field value of exactly 1 marks the form finished; 0 or any other value clears the
        /// flag. The tab status is refreshed at once so the change shows without leaving the page.
        /// </summary>
        public void FormFinishedCheckboxClicked(long controlNo)
        {
            CoreFormModel.Form form = FormModel.GetForm(FormNo, MultNo);
            if (GetField(controlNo) == 1)
            {
                form.Finished = true;
            }
            else
            {
                form.Finished = false;
            }

            WinSkattMainClass.WinSkattMain.Instance.UpdateTabItemToWorksheetStatus(FormNo, MultNo);
        }

        /// <summary>
        /// No-op unless a subclass overrides it, as is MakeK4FromBAT below.
        /// </summary>
        public virtual void MakeK4FromTransactions() { }

        public virtual void MakeK4FromBAT() { }

        /// <summary>
        /// Returns null unless a subclass overrides it.
        /// </summary>
        public virtual ObservableCollection<Forms.VardepapperCollectionObject> GetVardepapperCollection()
        {
            return null;
        }


        /// <summary>
        /// Design-time helper that records the element under the mouse, or else the focused
        /// element, into the popup-string fields and colors its border to show its role. An end or
        /// counter choice replaces the previous one; otherwise the element is toggled in or out of
        /// the list. setAsEndElement wins when both flags are true.
        /// </summary>
        public void AddElementToPopupMenuString(bool setAsEndElement, bool setAsCounterElement)
        {
            FrameworkElement element = Mouse.DirectlyOver as FrameworkElement;
            if (element == null)
            {
                element = Keyboard.FocusedElement as FrameworkElement;
            }

            if (element == null)
            {
                return;
            }

            //fix so it finds the textbox (if/while)
            DependencyObject node = element;
            // Climbs the visual tree from the hit element until it reaches a TextBox whose name
            // contains P_, a RichTextBox or a DataGrid. If none is found, the original element is
            // kept.
            while (node != null && !(node is TextBox && ((TextBox)node).Name.Contains("P_")) && !(node is RichTextBox) && !(node is DataGrid))
                node = VisualTreeHelper.GetParent(node);

            if (node != null)
            {
                element = node as FrameworkElement;
            }

            // This is an exact type test, so a RichTextBox, a DataGrid or a TextBox subclass stops
            // the climb but is not recorded.
            if (element != null && element.GetType() == typeof(TextBox))
            {
                if (setAsEndElement)
                {
                    if (PopupMenuString_EndElement != null && PopupMenuString_EndElement.GetType() == typeof(TextBox))
                        (PopupMenuString_EndElement as TextBox).BorderBrush = Brushes.White;

                    PopupMenuString_EndElement = element;
                    if (element.GetType() == typeof(TextBox))
                        (element as TextBox).BorderBrush = Brushes.Blue;
                }
                else if (setAsCounterElement)
                {
                    if (PopupMenuString_CounterElement != null && PopupMenuString_CounterElement.GetType() == typeof(TextBox))
                        (PopupMenuString_CounterElement as TextBox).BorderBrush = Brushes.White;

                    PopupMenuString_CounterElement = element;
                    if (element.GetType() == typeof(TextBox))
                        (element as TextBox).BorderBrush = Brushes.Green;
                }
                else
                {
                    // A second call on the same text box removes it from the list and resets its
                    // border to white.
                    if (!PopupMenuString_ElementList.Contains(element))
                    {
                        PopupMenuString_ElementList.Add(element);
                        if (element.GetType() == typeof(TextBox))
                            (element as TextBox).BorderBrush = Brushes.Red;
                    }
                    else
                    {
                        PopupMenuString_ElementList.Remove(element);
                        if (element.GetType() == typeof(TextBox))
                            (element as TextBox).BorderBrush = Brushes.White;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the recorded setup as one switch case of source text and saves it to the desktop.
        /// It returns silently unless an end element, a counter element and at least one listed
        /// element are all set.
        /// </summary>
        public void CreatePopupMenuString()
        {
            if (PopupMenuString_EndElement == null || PopupMenuString_CounterElement == null || PopupMenuString_ElementList.Count == 0)
                return;

            List<string> popupMenuString_ElementList_Names = new List<string>();

            string firstElement = null;

            for (int i = 0; i < PopupMenuString_ElementList.Count; i++)
            {
                string targetElement = (PopupMenuString_ElementList[i] as TextBox).Name;

                // Only the first listed element is kept as the anchor for the step.
                if (firstElement == null)
                {
                    firstElement = targetElement;
                }

                popupMenuString_ElementList_Names.Add(targetElement);
            }

            string popupMenuString_EndElement_Name = (PopupMenuString_EndElement as TextBox).Name;
            string popupMenuString_CounterElement_Name = (PopupMenuString_CounterElement as TextBox).Name;

            string[] firstNameParts = firstElement.Split('_');
            string[] counterNameParts = popupMenuString_CounterElement_Name.Split('_');
            // Step is the counter's trailing number minus the first element's, each taken after
            // the last underscore. For example, _15 minus _8 gives 7. long.Parse throws if either
            // name does not end in digits.
            long step = long.Parse(counterNameParts[counterNameParts.Length - 1]) - long.Parse(firstNameParts[firstNameParts.Length - 1]);

            string caseCode = "";

            // Produces text of the form "case C.<worksheet>:", then "InitializePopupMenu(7,
            // C.<end>, tmpDefaultArray, C.<first>, ...);" and "break;". This uses the same
            // argument order as SetupInfogaTaBortPopupMenu: step first, end element second.
            caseCode += "case C." + CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(FormNo) + ":\n";
            caseCode += "WinSkattMain.Instance.InitializePopupMenu(" + step + ", C." + popupMenuString_EndElement_Name + ", tmpDefaultArray";

            for (int i = 0; i < popupMenuString_ElementList_Names.Count; i++)
            {
                caseCode += ", ";
                caseCode += "C." + popupMenuString_ElementList_Names[i];
            }

            caseCode += ");\nbreak;";

            popupMenuString_ElementList_Names.Clear();

            // Creates the desktop folder if it is missing and writes one file per worksheet name.
            // new StreamWriter(path) overwrites any earlier file for the same worksheet.
            string folderPathTemplate = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\Popup menu information";
            string path = folderPathTemplate + "\\" + CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(FormNo) + ".txt";
            Directory.CreateDirectory(folderPathTemplate);
            StreamWriter writer = new StreamWriter(path);

            writer.Write(caseCode);

            writer.Close();

            string message = "Popup menu string initialized, created on the desktop.";
            QuickMessage.Show(message, message, QuickMessage.Type.OKCancel, QuickMessage.Image.Information, false, "");
        }



        /// <summary>
        /// Clears the target manager, then registers the insert/delete-row menus set for this form
        /// and page. Each call passes a step or a per-element step array, then an end control, the
        /// two menu texts, and finally the element controls.
        /// </summary>
        public void SetupInfogaTaBortPopupMenu(long formNo, long pageNo)
        {
            CoreMainForm.MainForm.InitializePopupMenuTargetManager.Instance.Clear();
            string[] texts = ToArray("Infoga rad", "Ta bort rad");

            switch (formNo)
            {
                // Forms with several pages check pageNo. Forms such as 272, 330 and 505 register
                // their menu whatever page is open.
                case 225:
                    if (pageNo == 225000)
                    {
                        // Every registered number starts with the page number, matching the PageNo
                        // * 1000 scheme ProcessControl uses: 225000 * 1000 + 64 = 225000064.
                        WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(7, 225000064, texts, 225000008, 225000009, 225000010, 225000011, 225000013, 225000014);
                    }
                    if (pageNo == 225005)
                    {
                        WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(7, 225005211, texts, 225005169, 225005170, 225005172, 225005173, 225005174, 225005175);
                        WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(7, 225005320, texts, 225005278, 225005279, 225005281, 225005282, 225005283, 225005284);
                    }
                    break;

                case 228:
                    if (pageNo == 228000)
                    {
                        WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(8, 228000169, texts, 228000001, 228000002, 228000003, 228000004, 228000005, 228000006, 228000007, 228000008);
                    }
                    if (pageNo == 228005)
                    {
                        WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(8, 228005209, texts, 228005001, 228005002, 228005003, 228005004, 228005005, 228005006, 228005007, 228005008);
                    }
                    break;

                case 265:
                    if (pageNo == 265000)
                    {
                        WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(5, 265000115, texts, 265000070, 265000071, 265000072, 265000073);
                    }
                    if (pageNo == 265005)
                    {
                        WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(10, 265005191, texts, 265005001, 265005002, 265005003, 265005004, 265005005, 265005006, 265005306);
                    }
                    if (pageNo == 265010)
                    {
                        WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(4, 265010073, texts, 265010001, 265010002, 265010003);
                    }
                    break;

                case 272:
                    WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(10, 272000220, texts, 272000020, 272000021, 272000022, 272000023, 272000024, 272000025, 272000026, 272000027);
                    break;

                case 330:
                    WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(7, 330000150, texts, 330000017, 330000018, 330000019, 330000020, 330000021, 330000022, 330000023);
                    break;

                case 505:
                    // A step array gives each element its own step, with one entry per element:
                    // eight steps for eight elements here.
                    WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(ToArray<long>(7, 7, 7, 7, 7, 7, 1, 7), 505000136, texts, 505000010, 505000011, 505000012, 505000013, 505000014, 505000015, 505000160, 505000016);
                    break;

                case 510:
                    WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(8, 510000162, texts, 510000010, 510000011, 510000012, 510000013, 510000014, 510000015, 510000016, 510000017);
                    break;

                case 515:
                    WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(7, 515000150, texts, 515000017, 515000018, 515000019, 515000020, 515000021, 515000022, 515000023);
                    break;

                case 525:
                    if (pageNo == 525000)
                    {
                        WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(10, 525000311, texts, 525000101, 525000102, 525000104, 525000105, 525000106, 525000107, 525000108, 525000109);
                    }
                    if (pageNo == 525005)
                    {
                        WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(8, 525005210, texts, 525005010, 525005011, 525005013, 525005014, 525005015, 525005016, 525005017);
                    }
                    break;

                case 540:
                    WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(3, 540000072, texts, 540000006, 540000007);
                    break;

                case 542:
                    WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(3, 542000072, texts, 542000006, 542000007, 542000008);
                    break;

                case 545:
                    if (pageNo == 545000)
                    {
                        // Seven steps for seven elements, with the third element given a step of
                        // 1.
                        WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(ToArray<long>(7, 7, 1, 7, 7, 7, 7), 545000141, texts, 545000008, 545000009, 545000160, 545000010, 545000011, 545000013, 545000014);
                    }
                    if (pageNo == 545005)
                    {
                        WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(8, 545005209, texts, 545005001, 545005002, 545005003, 545005004, 545005005, 545005006, 545005007, 545005008);
                    }
                    break;

                case 546:
                    WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(10, 546000250, texts, 546000010, 546000011, 546000012, 546000013, 546000014, 546000015, 546000016);
                    break;

                case 547:
                    if (pageNo == 547000)
                    {
                        WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(ToArray<long>(7, 7, 1, 7, 7, 7, 7), 547000141, texts, 547000008, 547000009, 547000160, 547000010, 547000011, 547000013, 547000014);
                    }
                    if (pageNo == 547005)
                    {
                        WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(8, 547005209, texts, 547005001, 547005002, 547005003, 547005004, 547005005, 547005006, 547005007, 547005008);
                    }
                    break;

                case 548:
                    if (pageNo == 548000)
                    {
                        WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(ToArray<long>(7, 7, 1, 7, 7, 7, 7), 548000064, texts, 548000008, 548000009, 548000160, 548000010, 548000011, 548000013, 548000014);
                        // Registers a second menu on the same page, with its own end control and
                        // elements.
                        WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(ToArray<long>(7, 7, 1, 7, 7, 7, 7), 548000106, texts, 548000071, 548000072, 548000169, 548000073, 548000074, 548000076, 548000077);
                    }
                    if (pageNo == 548005)
                    {
                        WinSkattMainClass.WinSkattMain.Instance.InitializePopupMenu(8, 548005209, texts, 548005001, 548005002, 548005003, 548005004, 548005005, 548005006, 548005007, 548005008);
                    }
                    break;
            }
        }


        /// <summary>
        /// Builds a plain WinSkattFormWorksheet, not the page's subclass, carrying the template's
        /// page numbers and popup state. ProcessRightMouseButtonDown_External uses it so the base
        /// right-click logic runs.
        /// </summary>
        public static WinSkattFormWorksheet SetupTemporaryLower(WinSkattFormWorksheet template)
        {
            setupTemporaryHelper = CoreMainForm.MainForm.InitializePopupMenuTargetManager.mainFormInstance;

            WinSkattFormWorksheet temporaryForm = new WinSkattFormWorksheet(template.PageNo, template.MultNo);
            // Has to come after construction, because the constructor has just made the new form
            // mainFormInstance; this line points the slot at the template instead.
            CoreMainForm.MainForm.InitializePopupMenuTargetManager.mainFormInstance = template;

            temporaryForm.FormNo = CoreMainForm.MainForm.PageNoToFormNo(template.PageNo);
            temporaryForm.PageNo = template.PageNo;
            temporaryForm.MultNo = template.MultNo;

            // The arrays and the list are assigned by reference, so the temporary form works on
            // the template's own popup data. CleanTemporary nulls only the temporary form's
            // fields.
            temporaryForm.PopupMenuString_ElementList = template.PopupMenuString_ElementList;
            temporaryForm.PopupMenuString_CounterElement = template.PopupMenuString_CounterElement;
            temporaryForm.PopupMenuString_EndElement = template.PopupMenuString_EndElement;

            temporaryForm.PopupMenu1Elements = template.PopupMenu1Elements;
            temporaryForm.PopupMenu1EndElement = template.PopupMenu1EndElement;
            temporaryForm.PopupMenu1StepSize = template.PopupMenu1StepSize;
            temporaryForm.PopupMenu1Used = template.PopupMenu1Used;

            temporaryForm.PopupMenu2Elements = template.PopupMenu2Elements;
            temporaryForm.PopupMenu2EndElement = template.PopupMenu2EndElement;
            temporaryForm.PopupMenu2StepSize = template.PopupMenu2StepSize;
            temporaryForm.PopupMenu2Used = template.PopupMenu2Used;

            temporaryForm.PopupMenu3Elements = template.PopupMenu3Elements;
            temporaryForm.PopupMenu3EndElement = template.PopupMenu3EndElement;
            temporaryForm.PopupMenu3StepSize = template.PopupMenu3StepSize;
            temporaryForm.PopupMenu3Used = template.PopupMenu3Used;

            return temporaryForm;
        }

        /// <summary>
        /// Same as SetupTemporaryLower, but the form comes from CreateTemplateForm and is cast with
        /// as. The result is null if that form is not a WinSkattFormWorksheet.
        /// </summary>
        public static WinSkattFormWorksheet SetupTemporary(WinSkattFormWorksheet template)
        {
            setupTemporaryHelper = CoreMainForm.MainForm.InitializePopupMenuTargetManager.mainFormInstance;

            WinSkattFormWorksheet temporaryForm = WinSkattMainClass.WinSkattMain.Instance.CreateTemplateForm(template.PageNo, template.MultNo) as WinSkattFormWorksheet;
            CoreMainForm.MainForm.InitializePopupMenuTargetManager.mainFormInstance = template;

            temporaryForm.FormNo = CoreMainForm.MainForm.PageNoToFormNo(template.PageNo);
            temporaryForm.PageNo = template.PageNo;
            temporaryForm.MultNo = template.MultNo;

            temporaryForm.PopupMenuString_ElementList = template.PopupMenuString_ElementList;
            temporaryForm.PopupMenuString_CounterElement = template.PopupMenuString_CounterElement;
            temporaryForm.PopupMenuString_EndElement = template.PopupMenuString_EndElement;

            temporaryForm.PopupMenu1Elements = template.PopupMenu1Elements;
            temporaryForm.PopupMenu1EndElement = template.PopupMenu1EndElement;
            temporaryForm.PopupMenu1StepSize = template.PopupMenu1StepSize;
            temporaryForm.PopupMenu1Used = template.PopupMenu1Used;

            temporaryForm.PopupMenu2Elements = template.PopupMenu2Elements;
            temporaryForm.PopupMenu2EndElement = template.PopupMenu2EndElement;
            temporaryForm.PopupMenu2StepSize = template.PopupMenu2StepSize;
            temporaryForm.PopupMenu2Used = template.PopupMenu2Used;

            temporaryForm.PopupMenu3Elements = template.PopupMenu3Elements;
            temporaryForm.PopupMenu3EndElement = template.PopupMenu3EndElement;
            temporaryForm.PopupMenu3StepSize = template.PopupMenu3StepSize;
            temporaryForm.PopupMenu3Used = template.PopupMenu3Used;

            return temporaryForm;
        }

        /// <summary>
        /// Creates a form for a page without a template. The new form itself becomes
        /// mainFormInstance, and its popup fields keep their defaults.
        /// </summary>
        public static WinSkattFormWorksheet SetupTemporary(long pageNo, long multNo)
        {
            setupTemporaryHelper = CoreMainForm.MainForm.InitializePopupMenuTargetManager.mainFormInstance;

            WinSkattFormWorksheet temporaryForm = WinSkattMainClass.WinSkattMain.Instance.CreateTemplateForm(pageNo, multNo) as WinSkattFormWorksheet;
            CoreMainForm.MainForm.InitializePopupMenuTargetManager.mainFormInstance = temporaryForm;

            temporaryForm.FormNo = CoreMainForm.MainForm.PageNoToFormNo(pageNo);
            temporaryForm.PageNo = pageNo;
            temporaryForm.MultNo = multNo;

            return temporaryForm;
        }


        /// <summary>
        /// Restores the mainFormInstance saved by the latest Setup call. Only the element list,
        /// counter, end element and the three Elements arrays are cleared; step sizes, end elements
        /// and Used flags keep their values.
        /// </summary>
        public static void CleanTemporary(WinSkattFormWorksheet worksheet)
        {
            CoreMainForm.MainForm.InitializePopupMenuTargetManager.mainFormInstance = setupTemporaryHelper;

            worksheet.PopupMenuString_ElementList = null;
            worksheet.PopupMenuString_CounterElement = null;
            worksheet.PopupMenuString_EndElement = null;

            worksheet.PopupMenu1Elements = null;
            worksheet.PopupMenu2Elements = null;
            worksheet.PopupMenu3Elements = null;
        }


        //
        // Popup menu
        //
        public static int ProcessRightMouseButtonDown_External(long controlNo, long choice, WinSkattFormWorksheet worksheet)
        {
            // Runs the base right-click handling on a plain temporary worksheet that carries this
            // worksheet's popup state. This bypasses subclass overrides of
            // ProcessRightMouseButtonDown; mainFormInstance is restored afterward.
            WinSkattFormWorksheet temporaryForm = SetupTemporaryLower(worksheet);

            int result = temporaryForm.ProcessRightMouseButtonDown(controlNo, choice);

            CleanTemporary(temporaryForm);
            return result;
        }
    }
}
