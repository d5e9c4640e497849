/*
 * Creates, shows and closes forms in the main tax window, and handles the prompts, backups and
 * ribbon updates around those steps. CreateForm finds a form in FormModel or builds a new one, and
 * InitializeNewlyCreatedForm then creates its ancestor forms and links it to its parent. ShowForm
 * checks the request, sorts it by series and hands it to the base class, which lays the form out.
 * Close and CanQuit decide whether the open document may be dropped. A rendering handler runs the
 * internal and external backups that are due; the isSavingBackup, saveInternBackup and
 * saveExternBackup flags it shares with the timer code mark when a backup is due.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonWinSkattFunctions;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls;
using CoreMain;
using CoreUtilities;
using FormInformation;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using System.Windows;
using CoreSharedResources.Dialogs;
using System.IO;
using ActiproSoftware.Windows.Controls.Navigation;
using CoreInfo;
using CoreMainForm;
using System.Threading;
using CoreEventManager;
using CoreBotManager;
using WinSkattInfo;
using Microsoft.Win32;
using CoreConversionManager;
using ActiproSoftware.Windows.Controls.Editors;
using System.Printing;
using System.Windows.Controls;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using CoreFormModel;
using Menu = ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu;
using PopupButton = ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupButton;
using ApplicationInfo = CoreInfo.ApplicationInfo;

namespace WinSkattMainClass
{
    public partial class WinSkattMain : MainCore
    {
        #region SaveBackupMethods

        #region CreateButtons



        /// <summary>
        /// Convenience overload that always creates missing ancestor forms as well.
        /// </summary>
        public Form CreateForm(long formNo, long multNo)
        {
            return CreateForm(formNo, multNo, true);
        }

        /// <summary>
        /// Returns the form for the given number and copy, creating it when FormModel has none. A
        /// request for the main form is swapped for the declaration form that matches
        /// AppData.TypeOfDeclaration (1 to 4), and that form is only looked up, never created, so
        /// it can be null. A type outside 1 to 4 leaves the result null. A form that already exists
        /// is returned unchanged, with no initialization and no timer changes.
        /// </summary>
        public override Form CreateForm(long formNo, long multNo, bool createParents)
        {
            Form form = null;
            //Om formuläret ska vara deklarationsformuläret, hämta det valda deklarationsformuläret i stället
            if (ApplicationInfo.FormInfo.IsMainForm(formNo) && AppData.TypeOfDeclaration != 0)
            {
                // The four numbers here are the reverse of the mapping that CheckMainForm uses to
                // set TypeOfDeclaration.
                switch (AppData.TypeOfDeclaration)
                {
                    case 1:
                        form = FormModel.GetForm(102, multNo);
                        break;
                    case 2:
                        form = FormModel.GetForm(135, multNo);
                        break;
                    case 3:
                        form = FormModel.GetForm(190, multNo);
                        break;
                    case 4:
                        form = FormModel.GetForm(140, multNo);
                        break;
                }
            }
            // Leta reda på mult_no 
            else if (FormModel.GetForm(formNo, multNo) == null)
            {
                // The series is read twice: once as the enum used for the FORMS check, and once as
                // the raw number passed on to FormModel.
                FormInfo.Serie serie = (FormInfo.Serie)(int)ApplicationInfo.FormInfo.GetSerie(formNo);
                long serieNo = ApplicationInfo.FormInfo.GetSerie(formNo);
                // The new enclosure gets the next free internal number in its series. For example,
                // if the last one is 3, the new form gets 4.
                long encl_no_internal = FormModel.GetLastEnclNoInternal(serieNo) + 1;

                long encl_no = -1;
                long declaration_type = FormModel.Type;
                string link = "";

                form = CreateForm(formNo, multNo, encl_no_internal, encl_no, link, serieNo, declaration_type);

                // Runs only after the form is in the model, because InitializeNewlyCreatedForm
                // fetches it back from FormModel by number and copy.
                InitializeNewlyCreatedForm(formNo, multNo, createParents);

                if (serie == FormInfo.Serie.FORMS)
                {
                    SetContextButtonDefaultStatus(formNo, multNo);
                }

                // A new form may make the document dirty, so the backup timers are started here if
                // they are not already running.
                SetInitialTimersIfDirty();
            }
            else
                form = FormModel.GetForm(formNo, multNo);


            return form;
        }
        /// <summary>
        /// Sets the default state of context popup buttons for a newly created FORMS-series form.
        /// Only form 265 has a case: it assigns AddContextPopupButtonStatus twice, each time with
        /// the form and copy numbers, the button name, a long value (1, then 4) and true. Every
        /// other form number does nothing.
        /// </summary>
        public void SetContextButtonDefaultStatus(long formNo, long multNo)
        {

                FormInfo.Serie serie = (FormInfo.Serie)(int)ApplicationInfo.FormInfo.GetSerie(formNo);
                if (serie == FormInfo.Serie.FORMS)
                {
                    switch (formNo)
                    {
                        case 265:
                            Instance.AppData.AddContextPopupButtonStatus = new object[] { formNo, multNo, "rbHamtaVardenFranBilaga", (long)1, true };
                            Instance.AppData.AddContextPopupButtonStatus = new object[] { formNo, multNo, "rbHamtaVardenFranBilaga", (long)4, true };
                            break;
                        default:
                            break;
                    }

                }
        }

        /// <summary>
        /// Makes sure both backup timers exist and run while the document has unsaved changes. A
        /// missing timer is created through NewInternTimer or NewExternTimer, and a stopped one is
        /// restarted through StartTimer. Nothing happens when IsDirty is false.
        /// </summary>
        public void SetInitialTimersIfDirty()
        {
            if (IsDirty)
            {
                if (timerIntern != null)
                {
                    if (!timerIntern.Enabled)
                        StartTimer();
                }
                else
                    NewInternTimer();
                if (timerExtern != null)
                {
                    if (!timerExtern.Enabled)
                        StartTimer();
                }
                else
                    NewExternTimer();
            }
        }

        /// <summary>
        /// Returns false and shows a warning when forms 136 or 137 are asked for while any copy of
        /// form 604 exists. In every other case it returns true without a dialog. The warning text
        /// is built from the form's visual worksheet name.
        /// </summary>
        public bool IsValidCombination(long formNo)
        {
            String warningText = "";
            if (AnyForm.FormExist(604, AnyForm.GetFirstMultNoInForm(604)))
            {
                switch (formNo)
                {
                    case 136:
                        warningText = ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName(formNo)) + " är ej tillåten tillsammans med bilaga BPBF";
                        break;
                    case 137:
                        warningText = ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName(formNo)) + " är ej tillåten tillsammans med bilaga BPBF";
                        break;
                    default:
                        break;
                }
                // dubbelkollar för att inte visa dialogrutan i onödan
                if (formNo == 136 || formNo == 137)
                {
                    QuickMessage.Show(warningText, "Felaktig kombination", QuickMessage.Type.OK, QuickMessage.Image.Warning);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Fixes the declaration type the first time a main form is chosen. Once TypeOfDeclaration
        /// is non-zero, later calls change nothing. A main form that is not one of the four listed
        /// still rebuilds the menu but leaves the type at 0.
        /// </summary>
        public void CheckMainForm(long formNo)
        {
            if (ApplicationInfo.FormInfo.IsMainForm(formNo) && AppData.TypeOfDeclaration == 0)
            {
                //Sätter typ av deklaration
                switch (formNo)
                {
                    case 102:
                        AppData.TypeOfDeclaration = 1;
                        break;
                    case 135:
                        AppData.TypeOfDeclaration = 2;
                        break;
                    case 190:
                        AppData.TypeOfDeclaration = 3;
                        break;
                    case 140:
                        AppData.TypeOfDeclaration = 4;
                        break;
                    default:
                        break;
                }
                // Uppdaterar meny
                ResetMenu();
                // The menu is reset before it is initialized and applied, so that entries for the
                // new declaration type replace the old ones.
                InitApplicationMenu();
                SetApplicationMenu();

            }
        }

        /// <summary>
        /// Hides each ribbon popup button whose menu has no items and shows it again when the menu
        /// has items. Four menu and button pairs are checked by name in the main window. FindName
        /// returning null for any of these names would throw on the Items or Visibility access.
        /// </summary>
        public void CollapseEmptyMenus()
        {
            var m = (Menu)((FrameworkElement)MainWindow).FindName("rmForberedandeDeklaration1");
            if (m.Items.Count == 0)
            {
                var p = (PopupButton)((FrameworkElement)MainWindow).FindName("rpbForberedandeDeklaration");
                p.Visibility = Visibility.Collapsed;
            }
            else
            {
                var p = (PopupButton)((FrameworkElement)MainWindow).FindName("rpbForberedandeDeklaration");
                p.Visibility = Visibility.Visible;
            }

            m = (Menu)((FrameworkElement)MainWindow).FindName("rmTjanst1");
            if (m.Items.Count == 0)
            {
                var p = (PopupButton)((FrameworkElement)MainWindow).FindName("rpbTjanst");
                p.Visibility = Visibility.Collapsed;
            }
            else
            {
                var p = (PopupButton)((FrameworkElement)MainWindow).FindName("rpbTjanst");
                p.Visibility = Visibility.Visible;
            }
            m = (Menu)((FrameworkElement)MainWindow).FindName("rmNaringsverksamhet6");
            if (m.Items.Count == 0)
            {
                var p = (PopupButton)((FrameworkElement)MainWindow).FindName("rpbHjalpBlanketter");
                p.Visibility = Visibility.Collapsed;
            }
            else
            {
                var p = (PopupButton)((FrameworkElement)MainWindow).FindName("rpbHjalpBlanketter");
                p.Visibility = Visibility.Visible;
            }
            m = (Menu)((FrameworkElement)MainWindow).FindName("rmKapital7");
            if (m.Items.Count == 0)
            {
                var p = (PopupButton)((FrameworkElement)MainWindow).FindName("rpbHjalpBlanketterKapital");
                p.Visibility = Visibility.Collapsed;
            }
            else
            {
                var p = (PopupButton)((FrameworkElement)MainWindow).FindName("rpbHjalpBlanketterKapital");
                p.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Finishes setting up a form that CreateForm has just added. Only series 1 forms are
        /// handled here. With createParents, the main form may pull in form 136, and a subform
        /// creates its whole ancestor chain and sets its Link to the nearest ancestor. Without it
        /// (the path taken while loading a file) only the one-step parent link is set. After that
        /// the worksheet sums are recalculated and, if allowed, the undo history of form 1 is
        /// cleared.
        /// </summary>
        public void InitializeNewlyCreatedForm(long formNo, long multNo, Boolean createParents)
        {
            Form form = FormModel.GetForm(formNo, multNo);

            // Link-only forms never create parents, whatever the caller asked for.
            if (OnlyLinkForm(formNo))
            {
                createParents = false;
            }

            // Forms till
            if (ApplicationInfo.FormInfo.GetSerie(formNo) == 1)
            {
                // A throwaway form with numbers 0,0, used only to call GetMainForm and get the
                // current declaration form number.
                WinSkattForm dummyForm = new WinSkattForm(0,0);

                if (createParents)
                {
                    long declarationFormNo = dummyForm.GetMainForm();
                    //Makedeklaration

                    long parentFormNo = formNo;
                    if (ApplicationInfo.FormInfo.IsMainForm(formNo))
                    {
                        // When form 135 is created as the main form and no 604 exists, form 136 is
                        // created too, unless it already exists.
                        if ((formNo == 135) && !(AnyForm.FormExist(604, AnyForm.GetFirstMultNoInForm(604))))
                        {
                            if (!(Instance.AnyForm.FormExist(136, 0)))
                            {
                                CreateForm(136, 1);
                            }
                        }
                    }
                    else if ((P_BILAGEHANTERARE.FatherFormNO(declarationFormNo, parentFormNo).Count > 0) && (P_BILAGEHANTERARE.FatherFormNO(declarationFormNo, parentFormNo)[0].ToString() != "0"))
                    {
                            bool isFirstAncestor = true;
                            long currentFormNo = formNo;

                            // Each call that returns true leaves the next ancestor in
                            // currentFormNo, so the loop creates every missing ancestor up the
                            // chain. Each one is created as copy 1 through CreateForm, which in
                            // turn initializes its own parents.
                            while (ApplicationInfo.FormInfo.GetFatherFormNo(ref currentFormNo, declarationFormNo))
                            {
                                // Only the first ancestor found, the direct parent, is kept for
                                // the link. Higher ancestors are only created.
                                if (isFirstAncestor)
                                {
                                    parentFormNo = currentFormNo;
                                    isFirstAncestor = false;
                                }
                                CreateForm(currentFormNo, 1);
                            }


                        // parentFormNo still equals formNo when no ancestor was found, and then no
                        // link is set.
                        if (parentFormNo != formNo)
                        {
                            long firstMultNo = FormModel.GetFirstMultNo(parentFormNo);
                            Form parentForm = FormModel.GetForm(parentFormNo, firstMultNo);
                            if (parentForm != null)
                            {
                                // S04 - Vinstkalkyl för fiskefartyg

                                // Hård kodning
                                if ((formNo == 677) && ((parentFormNo == 675) || (parentFormNo == 676)))
                                {

                                    // This parent pair gets a fixed enclosure number 2 in the link
                                    // instead of the parent's own internal number.
                                    form.Link = parentForm.FormNo.ToString() + "-" + "2";
                                }
                                else
                                {
                                    // Default: Första blanketten bakåt i arkkedjan med motsvarande namn som finns deklarerat
                                    form.Link = parentForm.FormNo.ToString() + "-" + (parentForm.EnclNoInternal).ToString();
                                }

                            }
                        }

                    }
                }
                else
                {
                    //Laddat fil
                    long formDeclareNo = dummyForm.GetMainForm();
                    // Only one step up is taken here, because while loading a file the ancestors
                    // are expected to come from the file itself. No forms are created on this
                    // path.
                    long parentFormNo = formNo;
                    ApplicationInfo.FormInfo.GetFatherFormNo(ref parentFormNo, formDeclareNo);
                    if (parentFormNo != formNo)
                    {
                        long firstMultNo = FormModel.GetFirstMultNo(parentFormNo);
                        Form parentForm = FormModel.GetForm(parentFormNo, firstMultNo);
                        if (parentForm != null)
                        {
                            form.Link = parentForm.FormNo.ToString() + "-" + parentForm.EnclNoInternal.ToString();
                        }
                    }
                }
                dummyForm = null;

                // All forms initalized here will be serie 1, so cast to the right type
                // We can safly assume that atleast some of the new forms will be worksheets
                WinSkattFormWorksheet tempForm = CreateTemplateForm(form.GetFirstPageNo(), form.MultNo) as WinSkattFormWorksheet;
                if (tempForm != null)
                    tempForm.SumAll();


                // Clear the event handling of the empty form
                Form currentForm = FormModel.GetForm(1, 1);
                if (currentForm != null)
                {
                    if (P_BILAGEHANTERARE.CanDeleteHistory == true)
                    {
                        WinSkattEventManager.WinSkattEventManager.Instance.RemoveAllActionsOfForm(currentForm);
                        (WinSkattEventManager.WinSkattEventManager.Instance as WinSkattEventManager.WinSkattEventManager).UpdateUndoRedoButtons();
                    }
                }


                // Meddelanden om att ny bilaga har adderats med flera exemplar
                // If K4 (225) multNo = 2 message...
                if (formNo == 225 && multNo == 2)
                {
                    QuickMessage.Show("Du får nu flera exemplar av blankett K4, glöm ej att numrera dem.", QuickMessage.Image.Information);
                }
            }
        }

        /// <summary>
        /// Lists the four form numbers for which CreateForm must not create parent forms, as these
        /// forms only carry a link to an existing one.
        /// </summary>
        private bool OnlyLinkForm(long formNo)
        {
            switch (formNo)
            {
                case 330:
                case 510:
                case 515:
                case 525:
                    return true;
                default:
                    return false;
            }
        }
        #endregion

        #region Delete

        /// <summary>
        /// Lets the user pick one or more declaration files and returns their full paths. It
        /// removes nothing itself. succeeded is set to true only when the dialog ends with OK. On
        /// cancel the returned array is empty.
        /// </summary>
        public string[] Delete(ref bool succeeded)
        {
            succeeded = false;
            ModifyRegistry m = new ModifyRegistry();
            m.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            m.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\data" + "";
            string filter = "Deklarationsfiler (*.dek3)|*.dek3|Alla filer (*.*)|*.*";



            System.Windows.Forms.OpenFileDialog d = new System.Windows.Forms.OpenFileDialog();
            // Starts in the data folder stored in the registry, or in the user's Documents folder
            // when that value is empty.
            string initialDataPath = m.Read("data");
            string pathToMappD = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            if (initialDataPath != "")
            {
                d.InitialDirectory = initialDataPath;
            }
            else
            {
                d.InitialDirectory = pathToMappD;
            }
            d.Filter = filter;
            d.FilterIndex = 1;
            d.RestoreDirectory = true;
            d.Multiselect = true;
            d.Title = "Välj företag att ta bort";

            if (d.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                succeeded = true;
            }

            return d.FileNames;
        }
        #endregion

        #region Show

        /// <summary>
        /// Shows a form in the main window. The first tab's content is cleared first. It returns
        /// false only when PrePostProcessForm_OK rejects the request. Any error while showing is
        /// logged and reported, and the method still returns true. A series that is not handled
        /// throws NotSupportedException, which the same catch turns into the error message.
        /// </summary>
        public override bool ShowForm(long formNo, long multNo)
        {
            TabControl tabControl = (TabControl)((FrameworkElement)MainWindow).FindName("start_tab");
            TabItem tabItem = (TabItem)tabControl.Items[0];
            tabItem.Content = null;
            if (!PrePostProcessForm_OK(ref formNo))
                return false;


            // The silent reporting bot and the tab visibility are set up once, the first time a
            // form is shown, while its Registry is still null.
            if (CoreBotManager.CoreBotManager.Registry == null)
            {
            CoreBotManager.CoreBotManager.SilentInstance.SetupSilent(CoreMain.MainCore.Instance.GetRegistryForSkickaKrashfil());
                
                SetupTabItemsVisibility(CoreMain.MainCore.TabItemsSetup.OtherThanSruExchangeOrPrefill);
            }


            try
            {
                Instance.ShowScaleSlider(true);
                FormInfo.Serie formType = (FormInfo.Serie)(int)ApplicationInfo.FormInfo.GetSerie(formNo);


                switch (formType)
                {
                    case FormInfo.Serie.FORMS:
                        // A combination that is not allowed shows its own warning in
                        // IsValidCombination and then skips showing the form.
                        if (IsValidCombination(formNo))
                            ShowNormalForm(formNo, multNo);
                        break;
                    case FormInfo.Serie.GENERALFORMS:
                        ShowGeneralForm(formNo, multNo);     // LAYOUT OF A GENERAL FORM
                        break;
                    case FormInfo.Serie.DIALOGS:
                        // Dialogs are always opened as copy 1, whatever copy was asked for.
                        ShowDialog(formNo, 1);      // STANDARD LAYOUT OF A DIALOG
                        break;
                    case FormInfo.Serie.SPECIALFORMS:
                        ShowNormalForm(formNo, multNo);    // STANDARD LAYOUT OF A FORM
                        break;
                    default:
                        throw new NotSupportedException();
                }

            }
            catch (Exception e)
            {
                LogException(e);
                QuickMessage.Show("Fel vid skapande av blankett, loggfil över felet har skapats. Kontakta programvaruleverantören!", "Fel", QuickMessage.Type.OK, QuickMessage.Image.Error);
            }

            return true;
        }

        /// <summary>
        /// Splits the control number into form, page and field numbers and shows that spot in copy
        /// 1 of the form.
        /// </summary>
        public void ShowControl(long controlNo)
        {
            // Mult_no should always be 1 when linking through controlno ( = fullform)...
            long multNo = 1;
            ShowForm(CoreMainForm.MainForm.ControlNoToFormNo(controlNo), CoreMainForm.MainForm.ControlNoToPageNo(controlNo), CoreMainForm.MainForm.ControlNoToFieldNo(controlNo), multNo);
        }

        public void ShowControl(long controlNo, long multNo)
        {
            ShowForm(CoreMainForm.MainForm.ControlNoToFormNo(controlNo), CoreMainForm.MainForm.ControlNoToPageNo(controlNo), CoreMainForm.MainForm.ControlNoToFieldNo(controlNo), multNo);
        }

        /// <summary>
        /// Opens a dialog form with a fixed size of 790 by 500 for forms 225, 956 and 957. Form 225
        /// may be scaled, resized and keep its ratio, while 956 and 957 have these turned off.
        /// Every other dialog uses the base defaults.
        /// </summary>
        public void ShowDialog(long formNo, long multNo)
        {
            switch (formNo)
            {
                case 225:
                    base.ShowDialog(formNo, multNo, 790, 500, DialogProperties.ratioable, DialogProperties.scalable, DialogProperties.sizeable);
                    break;
                case 956:
                case 957:
                    base.ShowDialog(formNo, multNo, 790, 500, DialogProperties.none, DialogProperties.disableRatio, DialogProperties.disableResize);
                    break;
                default:
                    base.ShowDialog(formNo, multNo);
                    break;
            }
        }

        /// <summary>
        /// Returns false when a selector form's PrePostProcessForm returns 1 for one of the covered
        /// form and trigger-form pairs, so that ShowForm stops. With no active form, and for every
        /// other form number, it returns true. The template page number is formNo * 1000, the same
        /// first page number that ShowGeneralForm uses.
        /// </summary>
        public bool PrePostProcessForm_OK(ref long formNo)
        {
            bool valid = true;
            // Om det finns ett aktivt väljarformulär, isåfall ska PrePostProcess köras
            if (Instance.ActiveForm != null)
            {
                // Första steget i nedanstående nested if sats kontrollerar vilken blankett som valts och nästa steg kontrollerar ett aktivt väljarformulär för just den blanketten.
                // Vid true i både steg 1 och steg 2 råder sannolikheten att alla 100% är att alternativrutan i väljarformuläret är ifyllt med Förhandsgranska och kan då återgås till den blankett som Användaren klickat på
                // Exempel handlar om K4 vid träff K4
                if (formNo == 604 && Instance.AnyForm.FormExist(135, 1))
                {
                    // The "as" cast yields null for a template that is not a WinSkattForm, and the
                    // next line would then throw.
                    WinSkattForm form = Instance.CreateTemplateForm(135 * 1000, 1) as WinSkattForm;
                    if (form.PrePostProcessForm() == 1)
                        valid = false;
                }
                // Exempel handlar om N3A vid träff N3A BYTE INFO
                else if (formNo == 102 && Instance.AnyForm.FormExist(409, 1))
                {
                    WinSkattForm form = Instance.CreateTemplateForm(102 * 1000, 1) as WinSkattForm;
                    if (form.PrePostProcessForm() == 1)
                        valid = false;
                }
                // Exempel handlar om N3B/N3D/NE vid träff N3B/N3D/NE BYTE INFO
                else if (formNo == 135 || formNo == 190 || formNo == 140)
                {
                    if (Instance.AnyForm.FormExist(410, 1))
                    {
                        WinSkattForm form = Instance.CreateTemplateForm(formNo * 1000, 1) as WinSkattForm;
                        if (form.PrePostProcessForm() == 1)
                            valid = false;
                    }
                }
            }
            return valid;
        }

        /// <summary>
        /// Switches to the form list (form 1, copy 1) unless it is already the active form. IsDirty
        /// is saved and put back because showing the list must not mark the document as changed.
        /// </summary>
        public void CreateFormManager()
        {
            // Visa every form-list
            long formBrowserFormNo = 1;
            long activeFormNo = (Instance.ActiveForm == null ? 0 : Instance.ActiveForm.FormNo);
            if (formBrowserFormNo != activeFormNo)
            {
                bool isDirty = IsDirty;
                Instance.ShowForm(formBrowserFormNo, 1);
                IsDirty = isDirty;
            }
        }

        /// <summary>
        /// Page 0 and field 0 leave the choice of starting position to the base ShowForm.
        /// </summary>
        private void ShowNormalForm(long formNo, long multNo)
        {
            ShowForm(formNo, 0, 0, multNo);
        }

        /// <summary>
        /// General forms open on their first page, whose number is formNo * 1000. For example, form
        /// 7 opens page 7000.
        /// </summary>
        private void ShowGeneralForm(long formNo, long multNo = 1)
        {
            ShowForm(formNo, (formNo * 1000), 0, multNo);
        }

        // The base (cover) function for the different types of forms, the void functions ShowNormalForm and ShowGeneralForm exist for
        // further understanding of the current form type
        public int ShowForm(long formNo, long pageNo, long fieldNo, long multNo)
        {
            return base.ShowForm(formNo, pageNo, fieldNo, multNo);
        }
        #endregion

        #region SetFocus

        /// <summary>
        /// Selects the ribbon tab with the given name, and assigns it only when it is not already
        /// selected.
        /// </summary>
        public void SetFocusOnPanel(String menu)
        {
            Ribbon ribbon = (Ribbon)((FrameworkElement)MainWindow).FindName("ribbonPanel");
            Tab tab = (Tab)((FrameworkElement)MainWindow).FindName(menu);

            if (ribbon.SelectedTab != tab)
            {
                ribbon.SelectedTab = tab;
            }
        }

        #endregion

        #region Close

        /// <summary>
        /// Asks to drop the current document and resets it, returning whether that happened. With
        /// silent set, the save prompt in CanQuit is skipped. When a .dek2 or .dek3 file is about
        /// to be opened, its stored program version is compared with the built-in version, and a
        /// newer file blocks the reset and returns false. Any exception, including a version string
        /// that cannot be parsed, is shown as a close error and gives false.
        /// </summary>
        public bool Close(string fileName, bool isNewDocument, bool silent = false, List<Object> openList = null)
        {
            try
            {
                bool result = false;

                bool silence = silent;

                if (silence || CanQuit())
                {
                    result = true;

                    string programVersion = "";
                    long fileVersion = 0;
                    long currentVersion = 0;
                    bool canOpen = true;
                    if (fileName.Length != 0 && openList != null)
                    {
                        if (fileName.EndsWith(".dek3", StringComparison.OrdinalIgnoreCase) || fileName.EndsWith(".dek2", StringComparison.OrdinalIgnoreCase))
                        {
                            // The first entry of the first list in openList holds the version,
                            // either on its own or as "name=value", in which case the part after
                            // '=' is used.
                            programVersion = ((List<object>)openList[0])[0].ToString();
                            if (programVersion.Contains("="))
                                programVersion = programVersion.Split('=')[1];
                            
                            // Versions are compared as numbers with the dots removed. For example,
                            // "1.2.30" becomes 1230, and the file may be opened when that is not
                            // greater than the current version handled the same way.
                            fileVersion = long.Parse(programVersion.Replace(".", ""));
                            currentVersion = long.Parse("2013.5.107".Replace(".", ""));
                            canOpen = (fileVersion <= currentVersion) ? true : false;
                        }
                    }
                    if (canOpen)
                        Reset(isNewDocument);
                    else
                    {
                        QuickMessage.Show("Filen du försöker öppna är sparad i en nyare version av programmet " + programVersion + ". Nuvarande programversion är 2013.5.107.", "Fel version", QuickMessage.Type.OK, QuickMessage.Image.Warning);
                        result = false;
                    }
                }

                return result;
            }
            catch (Exception e)
            {
                QuickMessage.Show("Fel vid stängning av fil! " + (e.Message), "Fel", QuickMessage.Type.OK, QuickMessage.Image.Error);
                return false;
            }
        }

        /// <summary>
        /// When the "backupFileOnClose" setting is "1", makes one internal backup copy through the
        /// backup dialog without showing it. The copy is made only if the dialog reports its target
        /// unit as available. The dialog is closed either way.
        /// </summary>
        public void SaveBackupOnExit()
        {
            ModifyRegistry registry = GetRegistry();

            registry.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar";
            if (registry.Read("backupFileOnClose") == "1")
            {
                WinSkattDialogs.InternExternBackupDlg dlg = new WinSkattDialogs.InternExternBackupDlg(true, false);

                if (dlg.unitIsAvaliable)
                    dlg.NewCopyClicked(null, null);
                dlg.Close();
            }
        }

        /// <summary>
        /// Runs the backups that the timers have flagged, on each rendering pass. isSavingBackup
        /// stops a second pass from starting another backup while one is running. An internal
        /// backup is made only when no preview dialog is open, auto backup is on, a path exists and
        /// the interval setting is not "Ingen kopiering". An external backup dialog is shown only
        /// when "backupAllFilesOnClose" is "1" and the stored next backup time has passed. Each
        /// flag is cleared after its branch, and the timers are restarted.
        /// </summary>
        private void Update_Rendering(object sender, EventArgs e)
        {
            //Säkerställ att endast ett säkerhetskopieringsfönster öppnas, sparakopiautan.
            if (isSavingBackup)
                return;

            isSavingBackup = true;

            if (saveInternBackup && !PreviewDLGisOpen && AutoBackupEnabled)
            {
                PauseTimer();
                if (HasInternBackupPath())
                {
                    ModifyRegistry d = new ModifyRegistry();
                    d.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar" + "";
                    string curInterval = d.Read("timeIntervalIntern");
                    if (curInterval != "Ingen kopiering")
                    {
                        WinSkattDialogs.InternExternBackupDlg dlg = new WinSkattDialogs.InternExternBackupDlg(true, false);

                        if (dlg.unitIsAvaliable)
                            dlg.NewCopyClicked(null, null);
                        dlg.Close();
                    }
                }

                // Re-Start
                StartTimer();
                saveInternBackup = false;
            }

            if (saveExternBackup)
            {
                PauseTimerExtern();
                // mapp för extern backup vald
                ModifyRegistry d = GetRegistry();
                d.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar" + "";
                if (d.Read("backupAllFilesOnClose") == "1")
                {
                    ModifyRegistry x = new ModifyRegistry();
                    x.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
                    x.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\externinterval" + "";
                    DateTime now = DateTime.Now;
                    string nextBackupTime = x.Read("externinterval");
                    // The stored time is parsed with DateTime.Parse, so a value in an unexpected
                    // format throws here. A zero or negative gap to now means the backup is due.
                    if (nextBackupTime != null)
                    {
                        DateTime date = DateTime.Parse(nextBackupTime);
                        double timeSaveFile = (date - now).TotalMilliseconds;


                        if (timeSaveFile <= 0)
                        {
                            PauseTimerExtern();
                            CoreSharedResources.Dialogs.ScheduledBackupDlg dlg = new CoreSharedResources.Dialogs.ScheduledBackupDlg();
                            dlg.ProgramExtension = ".dek3";
                            dlg.RegDataPath = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\data";
                            dlg.SavePath = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\backupextern";
                            dlg.ShowDialog();
                            if (d.Read("backupFileOnClose") == "1" || d.Read("backupAllFilesOnClose") == "1")
                            {
                                StartTimer();
                            }
                            // After a scheduled backup runs, a new next backup time is stored, so
                            // the dialog does not open again on the next pass.
                            SetNewExternalTime();
                        }
                    }
                    // When no external time is stored yet, the first one is set here.
                    else
                        SetNewExternalTime();
                }
                StartTimer();
                saveExternBackup = false;
            }
            isSavingBackup = false;
        }


        /// <summary>
        /// Returns whether the current document may be closed. A dirty document prompts Yes, No or
        /// Cancel: Cancel returns false, Yes saves and No discards by clearing IsDirty. After that
        /// the timers are stopped, IsInFile is cleared and, for a named file, a backup on exit may
        /// be made. A missing backup folder shows a backup error but still allows closing, while
        /// any other error blocks it.
        /// </summary>
        public bool CanQuit()
        {
            try
            {
                if (IsDirty)
                {
                    if (FileName.Length == 0)
                    {
                        string message = "Filen har inte sparats.\nVill du spara filen?";
                        CoreSharedResources.Dialogs.QuickMessage.ReturnValue result = QuickMessage.Show(message, "Filen har inte sparats", QuickMessage.Type.YesNoCancel, QuickMessage.Image.Question);
                        if (result == CoreSharedResources.Dialogs.QuickMessage.ReturnValue.Cancel)
                            return false;
                        else if (result == CoreSharedResources.Dialogs.QuickMessage.ReturnValue.Yes)
                            Save(null, null, false);
                        else
                            IsDirty = false;
                    }
                    else
                    {
                        // Only the part after the last backslash is shown in the prompt. For
                        // example, "C:\a\b.dek3" gives "b.dek3".
                        string[] name = FileName.Split('\\');
                        string realName = name[name.Length - 1];

                        string message = "Filen " + realName + " har ändrats.\nSka ändringarna sparas?";
                        CoreSharedResources.Dialogs.QuickMessage.ReturnValue result = QuickMessage.Show(message, "Spara fil?", QuickMessage.Type.YesNoCancel, QuickMessage.Image.Question);
                        if (result == CoreSharedResources.Dialogs.QuickMessage.ReturnValue.Cancel)
                            return false;
                        else if (result == CoreSharedResources.Dialogs.QuickMessage.ReturnValue.Yes)
                            Save(null, null, false);
                        else
                            IsDirty = false;
                    }
                }

                KillTimer("");


                IsInFile = false;
                if (FileName != "")
                {
                    SaveBackupOnExit();
                }
                return true;
            }
            catch (Exception e)
            {
                if (e.GetType() == typeof(System.IO.DirectoryNotFoundException))
                {
                    QuickMessage.Show("Fel vid säkerhetskopiering av fil.\n" + e.Message, "Fel vid säkerhetskopiering", QuickMessage.Type.OK, QuickMessage.Image.Error);
                    return true;
                }
                else
                {
                    QuickMessage.Show("Fel vid stängning av fil!", "Fel", QuickMessage.Type.OK, QuickMessage.Image.Error);
                    return false;
                }
            }
        }

        /// <summary>
        /// Loads a file into the window. The program folder stored in the registry becomes the
        /// current directory before ReCreateDocument reads the file. The navigation panes, event
        /// and warning managers, status, GUI and menus are then rebuilt, and the form list is
        /// shown. IsDirty is cleared after the rebuild and again after showing, since both steps
        /// can mark the document as changed.
        /// </summary>
        public void Open(string fileName)
        {
            ModifyRegistry registry = GetRegistry();
            registry.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\program" + "";
            string path = registry.Read("program");
            System.IO.Directory.SetCurrentDirectory(path);
            ApplicationPath = path;

            long recreateResult = ReCreateDocument(fileName);

            bool showFileContents = true;
            // Visa innehållet i filen
            if (showFileContents)
            {
                FrameworkElement m = (FrameworkElement)((FrameworkElement)MainWindow).FindName("nnpArbetsgang");
                m.Visibility = Visibility.Collapsed;
                m = (FrameworkElement)((FrameworkElement)MainWindow).FindName("nnpShortCut");
                m.Visibility = Visibility.Collapsed;

                NavigationBar navigationBar = (NavigationBar)((FrameworkElement)MainWindow).FindName("nnbRight");
                navigationBar.Visibility = Visibility.Visible;
                navigationBar.IsMinimized = true;

                navigationBar = (NavigationBar)((FrameworkElement)MainWindow).FindName("nnbLeft");
                ModifyRegistry r = GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");
                // The left bar is minimized only when the "snabbStartExpanded" setting is exactly
                // "0".
                navigationBar.IsMinimized = (r.Read("snabbStartExpanded") == "0") ? true : false;



                WinSkattEventManager.WinSkattEventManager.Instance.Initialize();
                WinSkattWarningManager.WinSkattWarningManager.Instance.ReInitialize();

                StatusInitialized(null, null);

                UpdateGUI(0, 0);

                InitApplicationGUI();

                InitApplicationMenu();

                SetApplicationMenu();


                LoadSruIndelning("");
                IsDirty = false;
            }

            if (showFileContents || recreateResult != 0)
            {
                CoreBotManager.CoreBotManager.SilentInstance.SetupSilent(CoreMain.MainCore.Instance.GetRegistryForSkickaKrashfil());
                ShowForm(1, 1);
                
                IsDirty = false;
            }
        }

        /// <summary>
        /// Checks for a folder on a worker thread and waits at most 500 ms. When the check does not
        /// finish in time, the path is reported as missing and the thread is aborted, which keeps a
        /// slow or unreachable drive from blocking the caller.
        /// </summary>
        public bool pathExists(string path)
        {
            bool exists = true;
            Thread lookup = new Thread(delegate() { exists = Directory.Exists(path); });
            lookup.Start();
            bool ok = lookup.Join(500);
            if (!ok)
            {
                exists = false;
                lookup.Abort();
            }
            return exists;
        }
        #endregion
        #endregion
    }
}
