/*
 * Builds the ribbon form menus, sets the state of the application buttons, works out a declaration
 * type from an organisation number, and prepares documents and print tickets for printing.
 * InitMenuPreliminar and InitMenuSelvato fill nested ArrayLists of MenuItemDescription.
 * SetApplicationMenu then passes each nested list to SetMenuItemsSource, which binds the i-th
 * group to the window menu whose name ends in i and records every item name in
 * ListBilagorInMenues. Print(List<Form>) renders one FixedDocument per form, reorders A3 pages
 * with GetSortedFixedDocument and hands the list on for output. ChangePrintTicketSetting adjusts a
 * PrintTicket for paper size, duplex, orientation and input bin, using GetInputBins to read the
 * printer's trays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CommonWinSkattFunctions;
using CoreConversionManager;
using CoreInfo;
using CoreMain;
using CorePrintEngine;
using CoreFormModel;
using CoreFormMode;
using CoreUtilities;
using WinSkattDialogs;
using ActiproSoftware.Windows.Controls;
using System.Printing;
using System.Windows.Documents;
using Menu = ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu;
using Separator = ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator;
using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
using ValidationResult = System.Printing.ValidationResult;

namespace WinSkattMainClass
{
    public partial class WinSkattMain : MainCore
    {
        /// <summary>
        /// Rebuilds the preliminary-form groups from scratch on each call. _arrayPreliminar must be
        /// filled here before SetMenuPreliminarBlanketter reads it, because that method indexes
        /// into the outer list.
        /// </summary>
        public void InitMenuPreliminar()
        {
            _arrayPreliminar = new ArrayList();
            _arrayPreliminar1 = new ArrayList();
            _arrayPreliminar2 = new ArrayList();
            _arrayPreliminar3 = new ArrayList();
            _arrayPreliminar4 = new ArrayList();

            // P1 gets the 4301/4302/4303 applications and the 4314 family. P2, P3 and P4 share a
            // smaller set built around 4313. Any other value, DeclarationType.None included, gets
            // the union of both sets.
            switch (GetTypeOfDeclaration())
            {
                case DeclarationType.P1:
                    // Each description carries a label with a tab between form code and title,
                    // padded with trailing tabs, and a Name such as "P_4301". SetMenuItemsSource
                    // later adds that Name to ListBilagorInMenues. The last two arguments are an
                    // icon path and a flag.
                    _arrayPreliminar1.Add(new MenuItemDescription("4301" + "\t Ansökan - Ändrad beräkning, skolungdom och studerande" + "\t\t\t\t", "P_4301", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayPreliminar1.Add(new MenuItemDescription("4302" + "\t Ansökan - Ändrad beräkning skatteavdrag" + "\t\t\t\t\t", "P_4302", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayPreliminar1.Add(new MenuItemDescription("4303" + "\t Ansökan om ändrad beräkning, arbete utomlands" + "\t\t\t\t\t", "P_4303", "/Resources/Images/Bilaga_blankett_vit_16.png", true));

                    _arrayPreliminar2.Add(new MenuItemDescription("4893" + "\t Ansökan - Justering av bilförmån" + "\t\t\t\t\t\t", "P_4893", "/Resources/Images/Bilaga_blankett_vit_16.png", true));

                    _arrayPreliminar3.Add(new MenuItemDescription("4314" + "\t Preliminär självdeklaration 1, Enskilda näringsidkare och delägare i HB m.fl." + "\t", "P_4314", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayPreliminar3.Add(new MenuItemDescription("4314NY" + "\t Preliminär självdeklaration 1, Enskilda näringsidkare och delägare i HB m.fl. Inkomstår 2013", "P_4314NY", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayPreliminar3.Add(new MenuItemDescription("4315" + "\t Preliminär resultaträkning" + "\t\t\t\t\t\t\t", "P_4315", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayPreliminar3.Add(new MenuItemDescription("BN" + "\t Beräkning preliminär nettointäkt" + "\t\t\t\t\t\t", "P_BN", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayPreliminar3.Add(new MenuItemDescription("BNM" + "\t Beräkning preliminär nettointäkt och moms" + "\t\t\t\t\t", "P_BNM", "/Resources/Images/Bilaga_blankett_vit_16.png", true));

                    _arrayPreliminar4.Add(new MenuItemDescription("4620" + "\t Skatte- och avgiftsanmälan" + "\t\t\t\t\t\t\t", "P_4620", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    break;
                // The three types fall through to one shared case, so they all get the same four
                // groups.
                case DeclarationType.P2:
                case DeclarationType.P3:
                case DeclarationType.P4:
                    _arrayPreliminar1.Add(new MenuItemDescription("4303" + "\t Ansökan om ändrad beräkning, arbete utomlands" + "\t\t\t\t\t", "P_4303", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayPreliminar2.Add(new MenuItemDescription("4893" + "\t Ansökan - Justering av bilförmån" + "\t\t\t\t\t\t", "P_4893", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayPreliminar3.Add(new MenuItemDescription("4313" + "\t Preliminär deklaration 2, Aktiebolag och handelsbolag m.fl." + "\t\t\t", "P_4313", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayPreliminar3.Add(new MenuItemDescription("4313NY" + "\t Preliminär deklaration 2, Aktiebolag och handelsbolag m.fl." + "\t\t\t", "P_4313NY", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayPreliminar4.Add(new MenuItemDescription("4620" + "\t Skatte- och avgiftanmälan" + "\t\t\t\t\t\t\t", "P_4620", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    break;
                // Reached for None and any unlisted type, so a user with no recognised type still
                // sees every preliminary form.
                default:
                    _arrayPreliminar1.Add(new MenuItemDescription("4301" + "\t Ansökan - Ändrad beräkning, skolungdom och studerande" + "\t\t\t\t", "P_4301", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayPreliminar1.Add(new MenuItemDescription("4302" + "\t Ansökan - Ändrad beräkning skatteavdrag" + "\t\t\t\t\t", "P_4302", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayPreliminar1.Add(new MenuItemDescription("4303" + "\t Ansökan om ändrad beräkning, arbete utomlands" + "\t\t\t\t\t", "P_4303", "/Resources/Images/Bilaga_blankett_vit_16.png", true));

                    _arrayPreliminar2.Add(new MenuItemDescription("4893" + "\t Ansökan - Justering av bilförmån" + "\t\t\t\t\t\t", "P_4893", "/Resources/Images/Bilaga_blankett_vit_16.png", true));

                    _arrayPreliminar3.Add(new MenuItemDescription("4313" + "\t Preliminär deklaration 2, Aktiebolag och handelsbolag m.fl." + "\t\t\t", "P_4313", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayPreliminar3.Add(new MenuItemDescription("4313NY" + "\t Preliminär deklaration 2, Aktiebolag och handelsbolag m.fl." + "\t\t\t", "P_4313NY", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayPreliminar3.Add(new MenuItemDescription("4314" + "\t Preliminär självdeklaration 1, Enskilda näringsidkare och delägare i HB m.fl." + "\t", "P_4314", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayPreliminar3.Add(new MenuItemDescription("4314NY" + "\t Preliminär självdeklaration 1, Enskilda näringsidkare och delägare i HB m.fl. Inkomstår 2013", "P_4314NY", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayPreliminar3.Add(new MenuItemDescription("4315" + "\t Preliminär resultaträkning" + "\t\t\t\t\t\t\t", "P_4315", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayPreliminar3.Add(new MenuItemDescription("BN" + "\t Beräkning preliminär nettointäkt" + "\t\t\t\t\t\t", "P_BN", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayPreliminar3.Add(new MenuItemDescription("BNM" + "\t Beräkning preliminär nettointäkt och moms" + "\t\t\t\t\t", "P_BNM", "/Resources/Images/Bilaga_blankett_vit_16.png", true));

                    _arrayPreliminar4.Add(new MenuItemDescription("4620" + "\t Skatte- och avgiftsanmälan" + "\t\t\t\t\t\t\t", "P_4620", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    break;
            }

            // The order of these adds fixes the menu each group lands in: group one binds to
            // rmPrelimdeklabilagor1, group four to rmPrelimdeklabilagor4.
            _arrayPreliminar.Add(_arrayPreliminar1);
            _arrayPreliminar.Add(_arrayPreliminar2);
            _arrayPreliminar.Add(_arrayPreliminar3);
            _arrayPreliminar.Add(_arrayPreliminar4);
        }

        /// <summary>
        /// Sets up the SELVATO simulation group. The window-side call comes first so it can use
        /// ActiveForetagSELVATO before the list exists.
        /// </summary>
        public void InitMenuSelvato()
        {
            // Window-side SELVATO choices are set up from the active company before the simulation
            // list is built.
            WinSkatt.WinSkattMainWindow.InitSelvatoMenuChoices(ActiveForetagSELVATO);
            
            // The outer list holds one group, so SetMenuItemsSource binds it to
            // rmSelvatoSimulering1 only.
            _arraySelvatoSimulering = new ArrayList();
            _arraySelvatoSimulering1 = new ArrayList();
            
            _arraySelvatoSimulering1.Add(new MenuItemDescription("Beräkning av utdelningsutrymme besk.år 2012\t", "P_UTDELUTRYMME", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
            _arraySelvatoSimulering1.Add(new MenuItemDescription("Beräkning av utdelningsutrymme besk.år 2013\t", "P_UTDELUTRYMME2", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
            _arraySelvatoSimulering1.Add(new MenuItemDescription("Lönekrav besk.år 2013 (löner 2012)\t\t\t", "P_LONEKRAV", "/Resources/Images/Bilaga_blankett_vit_16.png", true));

            _arraySelvatoSimulering.Add(_arraySelvatoSimulering1);
        }

        /// <summary>
        /// Puts the tab items into their START visibility state.
        /// </summary>
        public void InitApplicationGUI()
        {
            SetupTabItemsVisibility(TabItemsSetup.START);
        }

        /// <summary>
        /// Derives the content folder from ApplicationPath. A trailing \bin\debug (10 characters)
        /// or \bin\release (12 characters) is stripped, matched without regard to case. \Content is
        /// then appended only if that directory exists. Example: "C:\App\bin\Debug" becomes
        /// "C:\App", then "C:\App\Content" if present, otherwise stays "C:\App".
        /// </summary>
        public string GetContentFolder
        {
            get
            {
                // ToLower is used only for the comparison, so the returned path keeps its original
                // casing.
                string folder = ApplicationPath;
                int length = folder.Length;

                if (folder.ToLower().EndsWith("\\bin\\debug"))
                    folder = folder.Remove(length - 10, 10);
                else if (folder.ToLower().EndsWith("\\bin\\release"))
                    folder = folder.Remove(length - 12, 12);

                if (System.IO.Directory.Exists(folder + "\\Content"))
                    folder = folder + "\\Content";

                return folder;
            }
        }

        /// <summary>
        /// Each SetMenu call binds its groups and appends their item names to ListBilagorInMenues.
        /// CollapseEmptyMenus runs after all menus have their ItemsSource so it sees the final
        /// contents. Focus then moves to the rtBlanketter panel.
        /// </summary>
        public void SetApplicationMenu()
        {
            SetMenuForberedandeDeklaration();
            SetMenuBerakningsbilagor();
            SetMenuAvskrivningsbilagor();
            SetMenuHuvudblanketter();
            SetMenuKapital();
            SetMenuNaringsverksamhet();
            SetMenuTjanst();
            SetMenuOvriga();
            SetMenuPreliminarBlanketter();
            SetMenuSelvatoBlanketter();

            // These ten names are registered directly rather than through a menu list. Calling
            // this method twice adds them twice, since the list is never checked for duplicates
            // here.
            ListBilagorInMenues.Add("P_SBCU");
            ListBilagorInMenues.Add("P_SBNE");
            ListBilagorInMenues.Add("P_1M");
            ListBilagorInMenues.Add("P_R22");
            ListBilagorInMenues.Add("P_BERAKNINGSHJALP");
            ListBilagorInMenues.Add("P_BRFAVG");
            ListBilagorInMenues.Add("P_K10M");
            ListBilagorInMenues.Add("P_LON");
            ListBilagorInMenues.Add("P_UTD");
            ListBilagorInMenues.Add("P_UTD2");

            CollapseEmptyMenus();
            SetFocusOnPanel("rtBlanketter");
        }

        public void SetMenuForberedandeDeklaration()
        {
            SetMenuItemsSource("rmForberedandeDeklaration", _arrayForberedandeDeklaration);
        }

        /// <summary>
        /// Passing a separator prefix lets SetMenuItemsSource show or hide berakningsSeparator1,
        /// berakningsSeparator2, … together with their groups. Menus called without a prefix have
        /// no separators toggled.
        /// </summary>
        public void SetMenuBerakningsbilagor()
        {
            SetMenuItemsSource("rmBerakningsbilagor", _arrayBerakningsbilagor, "berakningsSeparator");
        }

        public void SetMenuAvskrivningsbilagor()
        {
            SetMenuItemsSource("rmAvskrivninsgbilagor", _arrayAvskrivningsbilagor);
        }

        public void SetMenuHuvudblanketter()
        {
            SetMenuItemsSource("rmHuvudBlanketter", _arrayHuvudblanketter, "huvudSeparator");
        }

        public void SetMenuKapital()
        {
            SetMenuItemsSource("rmKapital", _arrayKapital, "kapitalSeparator");
        }

        public void SetMenuNaringsverksamhet()
        {
            SetMenuItemsSource("rmNaringsverksamhet", _arrayNaringsverksamhet, "naringsSeparator");
        }

        public void SetMenuTjanst()
        {
            SetMenuItemsSource("rmTjanst", _arrayTjanst);
        }

        public void SetMenuOvriga()
        {
            SetMenuItemsSource("rmOvrigaBilagor", _arrayOvriga, "ovrigaSeparator");
        }

        public void SetMenuPreliminarBlanketter()
        {
            SetMenuItemsSource("rmPrelimdeklabilagor", _arrayPreliminar, "premSeparator");
        }

        public void SetMenuSelvatoBlanketter()
        {
            SetMenuItemsSource("rmSelvatoSimulering", _arraySelvatoSimulering);
        }

        /// <summary>
        /// Binds each group of items to a window menu, by position. Group i-1 goes to the Menu
        /// named itemName+i, and the separator named separator+i is hidden when that group is empty
        /// and shown otherwise. Example: rmKapital with three groups binds rmKapital1..3 and
        /// toggles kapitalSeparator1..3. Each element of items must be an ArrayList of
        /// MenuItemDescription, and each named Menu must exist, since the cast result is used
        /// directly. A missing separator is skipped.
        /// </summary>
        public void SetMenuItemsSource(string itemName, ArrayList items, string separator = "")
        {
            Menu aMenu;
            Separator aMenuSeparator;

            ArrayList subMenu = new ArrayList();

            // The loop runs from 1 so i is the menu-name suffix directly, while i - 1 is the list
            // index.
            for (int i = 1; i <= items.Count; i++)
            {
                subMenu = (ArrayList)items[i - 1];

                string rmName = itemName + i.ToString();
                // With the default empty prefix this looks up a name that is just the digit.
                // FindName then usually yields null, and the separator handling is skipped.
                string rmSeparatorName = separator + i.ToString();

                aMenuSeparator = MainWindow.FindName(rmSeparatorName) as Separator;
                aMenu = MainWindow.FindName(rmName) as Menu;

                aMenu.ItemsSource = (ArrayList)items[i - 1];

                if (subMenu.Count == 0 && aMenuSeparator != null)
                    aMenuSeparator.Visibility = Visibility.Collapsed;
                else if (aMenuSeparator != null)
                    aMenuSeparator.Visibility = Visibility.Visible;

                // Forces the menu to measure and arrange its new items now rather than on the next
                // layout pass.
                aMenu.UpdateLayout();

                // Every bound item's Name is appended, which is how ListBilagorInMenues ends up
                // listing all forms reachable from the menus.
                for (int k = 0; k < subMenu.Count; k++)
                {
                    MenuItemDescription description = (MenuItemDescription)subMenu[k];
                    ListBilagorInMenues.Add(description.Name);
                }
            }

            subMenu = null;
        }


        public DeclarationType GetTypeOfDeclaration()
        {
            // AppData.TypeOfDeclaration is stored as a number and cast straight to the enum, with
            // no range check.
            return (DeclarationType)AppData.TypeOfDeclaration;
        }

        /// <summary>
        /// Classifies a 10-digit organisation number after hyphens are removed; any other length or
        /// null gives None. The checks run in order. A third digit of 0 or 1 gives P1. A number
        /// starting with 556, or starting with 7 with a third digit of 2 or more, gives P2. A
        /// leading 9 gives P4. P3 is never returned. Examples: "800101-1234" → P1; "556123-4567" →
        /// P2; "7221234567" → P2; "9101234567" → P1, because the third-digit test wins.
        /// </summary>
        public static DeclarationType GetTypeOfDeclaration(string orgNo)
        {
            DeclarationType type;
            if (orgNo != null) orgNo = orgNo.Replace("-", "");
            if (orgNo != null) if (orgNo.Length == 10)
                {
                    if (orgNo[2] == '0' || orgNo[2] == '1')
                    {
                        type = DeclarationType.P1;
                    }
                    else if (orgNo.StartsWith("556") || ((orgNo.StartsWith("7") && (int.Parse(orgNo[2].ToString()) >= 2))))
                    {
                        type = DeclarationType.P2;
                    }
                    else if (orgNo.StartsWith("9"))
                    {
                        type = DeclarationType.P4;
                    }
                    else
                    {
                        type = DeclarationType.None;
                    }
                }
                else
                {
                    type = DeclarationType.None;
                }
            else
            {
                type = DeclarationType.None;
            }
            return type;
        }

        /// <summary>
        /// Most buttons follow enable, but the two Save buttons follow MainCore.IsDirty whatever
        /// enable is. Export is the inverse of enable, and the checklist is active only when
        /// AnyForm.GetMainForm() is non-zero. Every named button must exist in MainWindow, because
        /// each cast result is dereferenced directly.
        /// </summary>
        public void SetAppButtonControls(bool enable = false)
        {
            Button closeButton = MainWindow.FindName("rbClose") as Button;
            closeButton.IsEnabled = enable;
            Button saveButton = MainWindow.FindName("rbSave") as Button;
            saveButton.IsEnabled = MainCore.IsDirty;
            Button saveAsButton = MainWindow.FindName("rbSaveAs") as Button;
            saveAsButton.IsEnabled = enable;
            Button sendButton = MainWindow.FindName("rbSend") as Button;
            sendButton.IsEnabled = enable;
            Button printButton = MainWindow.FindName("rbPrint") as Button;
            printButton.IsEnabled = enable;
            Button backupButton = MainWindow.FindName("rbInternExternBackup") as Button;
            backupButton.IsEnabled = enable;
            Button exportButton = MainWindow.FindName("rbExportBasuppgifter") as Button;
            exportButton.IsEnabled = !enable;
            Button checkListButton = MainWindow.FindName("rbCheckList") as Button;
            checkListButton.IsEnabled = (AnyForm.GetMainForm() != 0);

            //QAT
            Button buttonSave = MainWindow.FindName("qatBtnSave") as Button;
            buttonSave.IsEnabled = MainCore.IsDirty;
            Button buttonPrint = MainWindow.FindName("qatBtnPrint") as Button;
            buttonPrint.IsEnabled = enable;
        }

        public static void Print()
        {
            // Opens the print dialog in NORMAL mode; the dialog decides what to print.
            Utskriftsdialog.Open(Utskriftsdialog.Type.NORMAL);
        }

        public void BasUppgifter(string filedFocus)
        {
        }

        /// <summary>
        /// Reorders pages only when all of these hold: the printer-settings option is on or A3
        /// duplex is not single-sided, A3 printing is chosen, and the first page's Tag marks it
        /// IsA3. The first page's Tag must be a PrintPageInfo at that point. In that case exactly
        /// four source pages are moved into a new document and that document is returned. Otherwise
        /// the input is returned unchanged.
        /// </summary>
        public FixedDocument GetSortedFixedDocument(FixedDocument tmpFixedDocument)
        {
            CPrintSettingsManager.PageDetailsObject pageVariables = CPrintSettingsManager.GetPageDetails();
            CPrintSettingsManager.MinorVariablesObject minVar = CPrintSettingsManager.GetMinorVariables();

            if (minVar.Anvand_skrivarens_installningar || pageVariables.A3_Duplex != CPrintSettingsManager.PageDetailsObject.Duplex.Enkelsidig)
            {
                FixedDocument fd2 = new FixedDocument();

                FixedPage fixPage = (FixedPage)((System.Windows.Documents.PageContent)tmpFixedDocument.Pages[0]).Child;
                WPFContent.PrintPageInfo printInfo = fixPage.Tag as WPFContent.PrintPageInfo;

                //Om A3 är valt, så ska 34-renderingen göras
                if (minVar.Skriv_ut_pa_A3 && printInfo.IsA3)
                {
                    // The index walks 3 → 0 → 2 → 1 and stops after copying index 1. The new
                    // document therefore holds source pages in the order 3, 0, 2, 1. The source
                    // needs at least four pages, and any pages past index 3 are not carried over.
                    int sourcePageIndex = 3;
                    PageContent pc;
                    while (true)
                    {
                        pc = new PageContent();
                        fixPage = new FixedPage();
                        fixPage.Width = PreviewDialog.DataInformation.PageSizeX;
                        fixPage.Height = PreviewDialog.DataInformation.PageSizeY;
                        fixPage.Cursor = System.Windows.Input.Cursors.Arrow;

                        ((System.Windows.Markup.IAddChild)pc).AddChild(fixPage);
                        fd2.Pages.Add(pc);

                        FixedPage oldPage = (FixedPage)((System.Windows.Documents.PageContent)tmpFixedDocument.Pages[sourcePageIndex]).Child;
                        Canvas can = oldPage.Children[0] as Canvas;

                        printInfo = oldPage.Tag as WPFContent.PrintPageInfo;

                        // The canvas has to be detached from its old page first, because a WPF
                        // element can have only one parent. Adding it while it is still a child of
                        // oldPage would throw.
                        oldPage.Children.Clear();
                        fixPage.Children.Add(can);

                        // The tag travels with the canvas. The new first page therefore carries
                        // source page 3's PrintPageInfo, which ChangePrintTicketSetting later
                        // reads from page 0.
                        fixPage.Tag = printInfo;

                        //Alla 34-sidor har samma origo
                        can.UpdateLayout();
                        // Every rearranged page shares the same origin, so the canvas is pinned to
                        // the top-left corner of its new page.
                        FixedPage.SetLeft(can, 0);
                        FixedPage.SetTop(can, 0);

                        if (sourcePageIndex == 3) sourcePageIndex = 0;
                        else if (sourcePageIndex == 0) sourcePageIndex = 2;
                        else if (sourcePageIndex == 2) sourcePageIndex = 1;
                        else if (sourcePageIndex == 1) break;
                    }

                    return fd2;
                }
            }
            return tmpFixedDocument;
        }

        /// <summary>
        /// Returns at once for an empty list. Otherwise each form is rendered into its own
        /// FixedDocument, so page reordering and print settings apply per form. The whole list then
        /// goes to the document-list overload of Print, with showDialog passed through.
        /// </summary>
        public void Print(List<Form> forms, bool printToPaper = true, bool showDialog = true, bool isDebugInfoRequired = false)
        {
            if (forms.Count == 0)
                return;

            CorePrintEngine.WPFContent.ColorFormat colorFormat = CPrintSettingsManager.GetColorFormat();

            CPrintSettingsManager.TeckenSnittObject teckenVar = CPrintSettingsManager.GetTeckenSnittVariables();

            CPrintSettingsManager.FootNoteVariables footNoteVar = CPrintSettingsManager.GetFootNoteVariables();
            string logoPath = footNoteVar.logoPath;

            // The logo reaches the renderer only when the foljebrev flag is set; otherwise an
            // empty path is passed.
            if (!footNoteVar.foljebrev)
                logoPath = "";

            List<FixedDocument> tmpFixedDocumentList = new List<FixedDocument>();
            for (int i = 0; i < forms.Count; i++)
            {
                List<Form> formsToPrint = new List<Form>();
                formsToPrint.Add(forms[i]);

                FixedDocument doc = CorePrintEngine.WPFContent.CreateDocumentWithPages(FormModel, MainWindow, formsToPrint, colorFormat, isDebugInfoRequired, false, false, teckenVar.isFetStil, teckenVar.isKursiv, teckenVar.textSize, logoPath);
                tmpFixedDocumentList.Add(doc);

                // Sorting happens before the demo text and ApplySettings, so both work on the
                // reordered A3 pages rather than the rendered order.
                tmpFixedDocumentList[i] = GetSortedFixedDocument(tmpFixedDocumentList[i]);

                PreviewDialog.InitializeDemoText(tmpFixedDocumentList[i]);

                tmpFixedDocumentList[i] = CPrintSettingsManager.ApplySettings(tmpFixedDocumentList[i], "btnPrint");
            }

            // printChoice is static shared state read by XpsPrintHelper: 3 when printing to paper,
            // 0 otherwise. It is set before the documents are handed over.
            if (printToPaper)
                XpsPrintHelper.printChoice = 3;
            else
                XpsPrintHelper.printChoice = 0;

            Print(tmpFixedDocumentList, showDialog);
        }

        /// <summary>
        /// Adjusts aTicket in place for the first page's paper type. If the printer's capabilities
        /// cannot be read, the ticket is left untouched. Each paper-size or orientation merge is
        /// kept only when the validated ticket holds the requested value. A failing merge shows a
        /// message and keeps the earlier ticket. When the printer-settings option is on, only the
        /// paper size is changed.
        /// </summary>
        private void ChangePrintTicketSetting(System.Printing.PrintQueue queue, FixedDocument fd, ref PrintTicket aTicket)
        {
            System.Printing.PrintCapabilities printcapabilities = null;
            try
            {
                printcapabilities = queue.GetPrintCapabilities();
                if (printcapabilities == null) return;
            }
            catch (System.Exception)
            {
                return;
            }

            CPrintSettingsManager.PageDetailsObject pageVariables = CPrintSettingsManager.GetPageDetails();
            CPrintSettingsManager.MinorVariablesObject minVar = CPrintSettingsManager.GetMinorVariables();

            FixedPage fixPage = (FixedPage)((System.Windows.Documents.PageContent)fd.Pages[0]).Child;
            // This PrintPageInfo may be null here, and the A3 test below checks for that before
            // reading IsA3.
            WPFContent.PrintPageInfo printInfo = fixPage.Tag as WPFContent.PrintPageInfo;

            // A3-X
            PageMediaSizeName MediaName = PageMediaSizeName.ISOA4;
            if (minVar.Skriv_ut_pa_A3 && printInfo != null && printInfo.IsA3)
            {
                // This ticket carries only the requested media size, and later the orientation, to
                // be merged over aTicket.
                PrintTicket pageTicket = new PrintTicket();

                foreach (PageMediaSize pm in printcapabilities.PageMediaSizeCapability)
                {
                    if (pm.PageMediaSizeName == PageMediaSizeName.ISOA3)
                    {
                        MediaName = PageMediaSizeName.ISOA3;
                        break;
                    }
                }

                pageTicket.PageMediaSize = new PageMediaSize(MediaName);

                try
                {
                    ValidationResult result = queue.MergeAndValidatePrintTicket(aTicket, pageTicket);
                    // A printer can substitute another size during validation, so the result is
                    // adopted only if it kept MediaName.
                    if (result.ValidatedPrintTicket.PageMediaSize.PageMediaSizeName == MediaName)
                        aTicket = result.ValidatedPrintTicket;
                }
                catch
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Fel vid inställning av A3 som papperstorlek. Utskrift görs med skrivarens standardinställning.");
                }

                // Returning here leaves duplex, orientation and tray as the printer's own
                // settings, with only the paper size applied.
                if (minVar.Anvand_skrivarens_installningar)
                    return;

                Duplexing duplexing = Duplexing.OneSided;
                if (pageVariables.A3_Duplex == CPrintSettingsManager.PageDetailsObject.Duplex.Dubbelsidig_pa_langsida)
                    duplexing = Duplexing.TwoSidedLongEdge;
                else if (pageVariables.A3_Duplex == CPrintSettingsManager.PageDetailsObject.Duplex.Dubbelsidig_pa_kortsida)
                    duplexing = Duplexing.TwoSidedShortEdge;

                // Duplexing on fönsterkuvert is not allowed, when duplex is selected.
                if (printInfo != null && printInfo.IsFortryckt || fd.Pages.Count == 1)
                    duplexing = Duplexing.OneSided;

                // Duplexing is written straight to the ticket without a validation merge.
                aTicket.Duplexing = duplexing;

                PageOrientation pageOrientation = System.Printing.PageOrientation.Portrait;
                if (pageVariables.A3_Orientering == CPrintSettingsManager.PageDetailsObject.Orientering.Liggande)
                {
                    pageOrientation = System.Printing.PageOrientation.Landscape;
                }

                System.Collections.ObjectModel.ReadOnlyCollection<PageOrientation> orientedCapability = printcapabilities.PageOrientationCapability;
                // Orientation is requested only if the printer lists it. pageTicket still holds
                // the media size, so this merge resubmits the paper size as well.
                if (orientedCapability.Contains(pageOrientation))
                {
                    pageTicket.PageOrientation = pageOrientation;

                    try
                    {
                        ValidationResult result = queue.MergeAndValidatePrintTicket(aTicket, pageTicket);
                        if (result.ValidatedPrintTicket.PageOrientation == pageOrientation)
                            aTicket = result.ValidatedPrintTicket;
                    }
                    catch
                    {
                        CoreSharedResources.Dialogs.QuickMessage.Show("Fel vid inställning av A3 orientering. Utskrift görs med skrivarens standardinställning.");
                    }
                }

                // A3_Fack is a zero-based position in the enumeration order of the dictionary
                // GetInputBins returns. Example: A3_Fack = 1 picks the second entry's option name.
                // If the position is past the end, inputBin stays empty and the tray is not
                // changed.
                int pageBinNumber = 0;
                string inputBin = "";
                bool isPageBin = false;
                var inputBins = GetInputBins(queue, ref isPageBin);
                foreach (var item in inputBins)
                {
                    if (pageBinNumber == pageVariables.A3_Fack)
                    {
                        inputBin = item.Value;
                        break;
                    }

                    pageBinNumber += 1;
                }

                // A tray is set only when one was found and the printer offers more than one. The
                // clone is edited under the JobInputBin or PageInputBin keyword, whichever
                // GetInputBins found.
                if (inputBin != "" && inputBins.Count > 1)
                {
                    var printTicketCopy = aTicket.Clone();
                    if (!isPageBin)
                        aTicket = ModifyPrintTicket(printTicketCopy, "psk:JobInputBin", inputBin);
                    else
                        aTicket = ModifyPrintTicket(printTicketCopy, "psk:PageInputBin", inputBin);
                }
            }
            else
            {
                // The A4 path mirrors the A3 one using the A4 settings. Unlike A3, it never forces
                // one-sided printing for pre-printed or single-page documents.
                PrintTicket pageTicket = new PrintTicket();

                pageTicket.PageMediaSize = new PageMediaSize(MediaName);

                try
                {
                    ValidationResult result = queue.MergeAndValidatePrintTicket(aTicket, pageTicket);
                    // MediaName is always ISOA4 in this branch, so comparing with ISOA4 directly
                    // is equivalent.
                    if (result.ValidatedPrintTicket.PageMediaSize.PageMediaSizeName == PageMediaSizeName.ISOA4)
                        aTicket = result.ValidatedPrintTicket;
                }
                catch
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Fel vid inställning av A4 som papperstorlek. Utskrift görs med skrivarens standardinställning.");
                }

                if (minVar.Anvand_skrivarens_installningar)
                    return;

                Duplexing duplexing = Duplexing.OneSided;
                if (pageVariables.A4_Duplex == CPrintSettingsManager.PageDetailsObject.Duplex.Dubbelsidig_pa_langsida)
                    duplexing = Duplexing.TwoSidedLongEdge;
                else if (pageVariables.A4_Duplex == CPrintSettingsManager.PageDetailsObject.Duplex.Dubbelsidig_pa_kortsida)
                    duplexing = Duplexing.TwoSidedShortEdge;

                aTicket.Duplexing = duplexing;

                PageOrientation pageOrientation = System.Printing.PageOrientation.Portrait;
                if (pageVariables.A4_Orientering == CPrintSettingsManager.PageDetailsObject.Orientering.Liggande)
                {
                    pageOrientation = System.Printing.PageOrientation.Landscape;
                }

                System.Collections.ObjectModel.ReadOnlyCollection<PageOrientation> orientedCapability = printcapabilities.PageOrientationCapability;
                if (orientedCapability.Contains(pageOrientation))
                {
                    pageTicket.PageOrientation = pageOrientation;
                    try
                    {
                        ValidationResult result = queue.MergeAndValidatePrintTicket(aTicket, pageTicket);
                        if (result.ValidatedPrintTicket.PageOrientation == pageOrientation)
                            aTicket = result.ValidatedPrintTicket;
                    }
                    catch
                    {
                        CoreSharedResources.Dialogs.QuickMessage.Show("Fel vid inställning av A4 orientering. Utskrift görs med skrivarens standardinställning.");
                    }
                }

                int pageBinNumber = 0;
                string inputBin = "";
                bool isPageBin = false;
                // A4_Fack indexes the tray list the same way A3_Fack does in the A3 branch.
                var inputBins = GetInputBins(queue, ref isPageBin);
                foreach (var item in inputBins)
                {
                    if (pageBinNumber == pageVariables.A4_Fack)
                    {
                        inputBin = item.Value;
                        break;
                    }

                    pageBinNumber += 1;
                }

                if (inputBin != "" && inputBins.Count > 1)
                {
                    var printTicketCopy = aTicket.Clone();
                    if (!isPageBin)
                        aTicket = ModifyPrintTicket(printTicketCopy, "psk:JobInputBin", inputBin);
                    else
                        aTicket = ModifyPrintTicket(printTicketCopy, "psk:PageInputBin", inputBin);
                }
            }
        }

        /// <summary>
        /// Maps each input tray in the printer's Print Schema capabilities to its option name.
        /// JobInputBin options are read first. If there are none, PageInputBin options are used and
        /// isPageBin is set to true. The method only ever sets isPageBin to true, so callers start
        /// it as false. Returns an empty dictionary when neither feature has options.
        /// </summary>
        public static Dictionary<string, string> GetInputBins(PrintQueue printQueue, ref bool isPageBin)
        {
            Dictionary<string, string> inputBins = new Dictionary<string, string>();

            var capabilitiesStream = printQueue.GetPrintCapabilitiesAsXml();

            var xmlDocument = new System.Xml.XmlDocument();
            // With XmlResolver set to null, the loader does not fetch external DTDs or entities
            // referenced by the capabilities XML.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(capabilitiesStream);

            var nsmgr = new System.Xml.XmlNamespaceManager(xmlDocument.NameTable);
            // The XPath below uses the psf prefix, so the query relies on the root element
            // declaring its namespace under that same prefix.
            nsmgr.AddNamespace(xmlDocument.DocumentElement.Prefix, xmlDocument.DocumentElement.NamespaceURI);

            var inputBinNodes = xmlDocument.SelectNodes("//psf:Feature[@name='psk:JobInputBin']/psf:Option", nsmgr);
            if (inputBinNodes.Count == 0)
            {
                inputBinNodes = xmlDocument.SelectNodes("//psf:Feature[@name='psk:PageInputBin']/psf:Option", nsmgr);
                isPageBin = true;
            }

            // The key is the inner text of the option's last child and the value is its name
            // attribute. A repeated key keeps the first option, and options without a name
            // attribute are skipped.
            foreach (System.Xml.XmlNode node in inputBinNodes)
            {
                if (!inputBins.ContainsKey(node.LastChild.InnerText))
                {
                    if(node.Attributes["name"] != null)
                        inputBins.Add(node.LastChild.InnerText, node.Attributes["name"].Value);
                }
            }
            return inputBins;
        }
    }
}
