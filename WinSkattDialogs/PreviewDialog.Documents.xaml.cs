/*
 * Builds WPF FixedDocument previews for reports and form pages, and then returns them, shows them
 * in a PreviewDialog window or prints them. Each static entry point creates a dialog and keeps it
 * in the static instance field while it works. It then runs an Initialize overload that fills the
 * static dataInformation and, when the document is meant for display, passes it to BaseInitialize
 * before clearing dataInformation. The page-based Initialize renders forms through WPFContent. It
 * then walks every page's visual tree to apply SKV or Förtryckt visibility rules, and finally
 * strips elements that are not Visible. DataInformation holds per-report layout state, including
 * footer text placed relative to the page size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Xps;

using CoreConversionManager;

using CoreWarningManager;

using CoreFormModel;

using CoreTableModel;

using CorePrintEngine;

using CommonWinSkattFunctions;

using CoreMainForm;

using WinSkattMainClass;
using Dialogs = CoreSharedResources.Dialogs;
using static WinSkattDialogs.PreviewDialog;
using CoreUtilities;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace WinSkattDialogs
{
    /// <summary>
    /// Interaction logic for PreviewDialog.xaml
    /// </summary>
    public partial class PreviewDialog : Window
    {
        /// <summary>
        /// Shared by every entry point: each one replaces it before building and clears it once its
        /// fixedDocument has been handed on.
        /// </summary>
        static DataInformation dataInformation = null;
        static double PageThumbnailHeight = 140;
#region Static Methods

        /// <summary>
        /// Points to the dialog under construction while an entry point runs and is reset to null
        /// afterwards; Print reads DocumentViewer through it.
        /// </summary>
        public static PreviewDialog instance = null;
        /// <summary>
        /// Builds a report's document without showing a window. Initialize runs with getDocument
        /// true, so there is no cursor change, no cancel check and no BaseInitialize. The loading
        /// dialog is then force-closed and the temporary dialog dropped. Returns null when the
        /// report produced no document.
        /// </summary>
        public static FixedDocument GetFixedDocument(string report)
        {
            instance = new PreviewDialog();

            var fixedDocument = instance.Initialize(report, true);

            Dialogs.LoadingDlg.ForceClose();

            instance = null;

            return fixedDocument;
        }

        /// <summary>
        /// getDocument true means the caller only wants the FixedDocument. False also sets the wait
        /// cursor, honours a cancel from the loading dialog and loads the document into this window
        /// through BaseInitialize. The DataInformation constructor does the building, so the cancel
        /// flag is checked right after it.
        /// </summary>
        private FixedDocument Initialize(string report, bool getDocument)
        {
            if (!getDocument)
                Mouse.SetCursor(Cursors.Wait);

            dataInformation = new PreviewDialog.DataInformation(report);

            if (!getDocument)
            {
                if (Dialogs.LoadingDlg.Cancel)
                {
                    Mouse.SetCursor(Cursors.Arrow);
                    return null;
                }
            }
            
            // Nothing was produced for this report, so callers receive null.
            if (dataInformation.fixedDocument == null)
                return null;

            if (!getDocument)
                BaseInitialize(dataInformation.fixedDocument, report);
            
            // The document reference is taken before Clear, so the result is kept whatever Clear
            // resets on the shared dataInformation.
            FixedDocument retVal = dataInformation.fixedDocument;
            dataInformation.Clear();

            if (!getDocument)
            {
                Mouse.SetCursor(Cursors.Arrow);
            }

            // Applied on both paths; in display mode it runs after BaseInitialize.
            InitializeDemoText(retVal);

            return retVal;
        }

        /// <summary>
        /// Shows already built documents in one window by merging them left to right: for documents
        /// A, B and C the result is Merge(Merge(A, B), C). An empty list returns at once and
        /// creates no window.
        /// </summary>
        public static void Show(List<FixedDocument> precalculatedDocument)
        {
            if (precalculatedDocument.Count == 0)
                return;

            PreviewDialog dialog = new PreviewDialog();
            instance = dialog;

            System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Wait);

            // The parameterless constructor builds nothing. The merged document is set into it
            // below, so BaseInitialize and Clear follow the same pattern as the report path.
            dataInformation = new PreviewDialog.DataInformation();

            if (Dialogs.LoadingDlg.Cancel)
            {
                System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);
                return;
            }

            FixedDocument fd = null;
            for(int i=0; i < precalculatedDocument.Count; i++)
            {
                // The first document seeds the accumulator, and every later one is merged into it.
                if (fd == null)
                {
                    fd = precalculatedDocument[i];
                    continue;
                }

                fd = WinSkattMain.Instance.Merge(fd, precalculatedDocument[i]);
            }

            dataInformation.fixedDocument = fd;
            
            instance.BaseInitialize(dataInformation.fixedDocument);

            dataInformation.Clear();

            System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);

            // instance is reset before the cancel check, so a cancelled call does not leave it
            // pointing at the unshown dialog.
            instance = null;
            if (Dialogs.LoadingDlg.Cancel)
            {
                return;
            }

            // When previews are already listed, CloseAllDialogs runs before this dialog is
            // registered in PreviewDlgList and shown.
            if (WinSkattMain.Instance.PreviewDlgList.Count > 0)
                WinSkattMain.Instance.CloseAllDialogs();

            WinSkattMain.Instance.PreviewDlgList.Add(dialog);

            dialog.Show();
        }

        /// <summary>
        /// PreviewDLGisOpen is true only while the document is being built and is reset on cancel
        /// or once the build is done, shown or not. When no document is produced, the dialog is
        /// still returned but never shown.
        /// </summary>
        public static PreviewDialog Show(string report)
        {
            WinSkattMain.Instance.PreviewDLGisOpen = true;

            PreviewDialog dialog = new PreviewDialog();
            instance = dialog;
            var fixedDocument = dialog.Initialize(report, false);

            instance = null;

            if (Dialogs.LoadingDlg.Cancel)
            {
                WinSkattMain.Instance.PreviewDLGisOpen = false;
                return null;
            }
            
            if (fixedDocument != null)
            {
                dialog.Show();
            }
            WinSkattMain.Instance.PreviewDLGisOpen = false;
            return dialog;
        }

        public static void Print(string report)
        {
            Print(report, false);
        }

        /// <summary>
        /// Builds the report in a dialog that is never shown. With pdf set, the viewer's document
        /// goes to WinSkattMain.Print with true; otherwise it is printed straight from the
        /// DocumentViewer.
        /// </summary>
        public static void Print(string report, bool pdf)
        {
            PreviewDialog dialog = new PreviewDialog();
            instance = dialog;
            dialog.Initialize(report, false);

            if (Dialogs.LoadingDlg.Cancel)
            {
                return;
            }

            // The loading dialog is closed before any print interface appears.
            Dialogs.LoadingDlg.ForceClose();

            List<FixedDocument> printFixedDocumentList = new List<FixedDocument>();
            if (pdf)
            {
                // Reads the document that BaseInitialize loaded into the viewer, because
                // Initialize's return value is discarded above.
                var fd = instance.DocumentViewer.Document as FixedDocument;
                printFixedDocumentList.Add(fd);

                WinSkattMain.Instance.Print(printFixedDocumentList, true);
            }
            else
            {
                // Demo text is applied to the viewer's document right before DocumentViewer.Print
                // opens the system print dialog.
                PreviewDialog.InitializeDemoText(dialog.DocumentViewer.Document as FixedDocument);
                dialog.DocumentViewer.Print();
            }

            instance = null;
        }
        #endregion

        #region Load
        public static void SetDemoText(object obj, bool add)
        {
        }

        public static void InitializeDemoText(object obj)
        {
            SetDemoText(obj, true);
        }

        public static void DeinitializeDemoText(object obj)
        {
            SetDemoText(obj, false);
        }
#endregion

        #region Pages
        /// <summary>
        /// Renders form pages into a FixedDocument. First, every form in the model whose FormNo
        /// matches a page's form and whose MultNo equals multNo gets its header set, so headers are
        /// current before rendering. dataOnly is passed when either SKV or IsFörtryckt is set.
        /// After rendering, the SKV pass runs before the Förtryckt pass, and RemoveHiddenContent
        /// runs last, so elements collapsed by either pass are taken out of the tree.
        /// </summary>
        private FixedDocument Initialize(List<CoreFormModel.Page> pages, long multNo, bool getDocument, bool SKV, bool IsFörtryckt, bool skipLoadingDlg)
        {
            if (!getDocument)
                Mouse.SetCursor(Cursors.Wait);

            for (int i = 0; i < pages.Count; i++)
            {
                long formNo = MainForm.PageNoToFormNo(pages[i].PageNo);
                for (int j = 0; j < WinSkattMain.Instance.FormModel.Formlist.Count; j++)
                {
                    CoreFormModel.Form form = WinSkattMain.Instance.FormModel.Formlist[j] as CoreFormModel.Form;
                    if (form.FormNo == formNo && form.MultNo == multNo)
                        WinSkattForm.SetHeader(form);
                }
            }

            // skipLoadingDlg lets a caller avoid opening and closing the loading dialog here; when
            // it is used, the dialog is sized by the page count.
            if (!skipLoadingDlg)
                Dialogs.LoadingDlg.Open(pages.Count);

            WinSkattMain.CPrintSettingsManager.TeckenSnittObject teckenSnitt = WinSkattMain.CPrintSettingsManager.GetTeckenSnittVariables();
            WinSkattMain.CPrintSettingsManager.FootNoteVariables footNoteVariables = WinSkattMain.CPrintSettingsManager.GetFootNoteVariables();

            string logoPath = footNoteVariables.logoPath;
            // The logo path is passed to rendering only when foljebrev is set.
            if (!footNoteVariables.foljebrev)
                logoPath = "";

            bool dataOnly = SKV || IsFörtryckt;

            FixedDocument fixedDocument = WPFContent.CreateDocumentWithPages(WinSkattMain.Instance.FormModel, WinSkattMain.Instance.MainWindow, pages, multNo, WinSkattMain.CPrintSettingsManager.GetColorFormat(), false, false, dataOnly, teckenSnitt.isFetStil, teckenSnitt.isKursiv, teckenSnitt.textSize, logoPath);

            if (!skipLoadingDlg && Dialogs.LoadingDlg.IsOpen())
                Dialogs.LoadingDlg.ForceClose();

            if (SKV)
                SetupAsSKV(fixedDocument);

            if (IsFörtryckt)
                SetupAsFörtryckt(fixedDocument);

            // Runs after the SKV and Förtryckt passes because those only collapse elements; this
            // pass removes everything that is not Visible from its parent.
            RemoveHiddenContent(fixedDocument);

            if (!getDocument)
            {
                BaseInitialize(fixedDocument);
                Mouse.SetCursor(Cursors.Arrow);
            }

            return fixedDocument;
        }

        /// <summary>
        /// Starts the recursive pass at each top-level child of every FixedPage, treating that
        /// child as a Canvas.
        /// </summary>
        private static void RemoveHiddenContent(FixedDocument fixedDocument)
        {
            foreach (PageContent pageContent in fixedDocument.Pages)
            {
                FixedPage page = pageContent.Child;
                foreach (UIElement child in page.Children)
                    RemoveHiddenContent(child as System.Windows.Controls.Canvas);
            }
        }

        /// <summary>
        /// Removes obj only when parent is exactly a Canvas, Grid or StackPanel; under any other
        /// parent type the element stays in the tree.
        /// </summary>
        private static void RemoveHiddenContent_FromParent(object obj, object parent)
        {
            Type parentType = parent.GetType();
            if (parentType == typeof(System.Windows.Controls.Canvas) || parentType == typeof(System.Windows.Controls.Grid) || parentType == typeof(System.Windows.Controls.StackPanel))
                ((System.Windows.Controls.Panel)parent).Children.Remove((UIElement)obj);
        }

        /// <summary>
        /// Recursive pass that returns true only when obj itself was removed, so a caller walking
        /// by index can step back one. With children [a, hidden b, c], removing b at i = 1 shifts c
        /// to index 1, and i-- followed by i++ visits it. Expanders tagged "ES" are left alone with
        /// their content, and an Expander's content is visited only when it is a Grid. Types are
        /// compared exactly, so subclasses of the listed types fall through and are kept.
        /// </summary>
        private static bool RemoveHiddenContent(object obj)
        {
            Type type = obj.GetType();
            if (type == typeof(System.Windows.Controls.Expander))
            {
                System.Windows.Controls.Expander expander = (System.Windows.Controls.Expander)obj;
                if (expander.Tag != null && expander.Tag.ToString() == "ES")
                    return false;

                if (expander.Content.GetType() == typeof(System.Windows.Controls.Grid))
                    RemoveHiddenContent(expander.Content);
            }
            else if (type == typeof(System.Windows.Controls.TabControl))
            {
                System.Windows.Controls.TabControl tabs = (System.Windows.Controls.TabControl)obj;
                for (int i = 0; i < tabs.Items.Count; i++)
                {
                    if (RemoveHiddenContent(tabs.Items[i]))
                        i--;
                }
            }
            else if (type == typeof(System.Windows.Controls.TabItem))
            {
                System.Windows.Controls.TabItem tab = (System.Windows.Controls.TabItem)obj;
                if (tab.Content != null)
                    RemoveHiddenContent(tab.Content);
            }
            else if (type == typeof(System.Windows.Controls.Canvas) || type == typeof(System.Windows.Controls.Grid) || type == typeof(System.Windows.Controls.StackPanel))
            {
                UIElementCollection children = ((System.Windows.Controls.Panel)obj).Children;
                for (int i = 0; i < children.Count; i++)
                {
                    if (RemoveHiddenContent(children[i]))
                        i--;
                }
            }
            else if (type == typeof(System.Windows.Controls.TextBox) || type == typeof(System.Windows.Controls.TextBlock) ||
                     type == typeof(System.Windows.Controls.CheckBox) || type == typeof(System.Windows.Controls.RadioButton) ||
                     type == typeof(System.Windows.Controls.Button) || type == typeof(System.Windows.Controls.RichTextBox) ||
                     type == typeof(System.Windows.Shapes.Path) || type == typeof(System.Windows.Shapes.Rectangle) ||
                     type == typeof(System.Windows.Documents.Glyphs) || type == typeof(System.Windows.Controls.Image))
            {
                FrameworkElement element = (FrameworkElement)obj;
                // Collapsed and Hidden elements are both removed, since anything other than
                // Visible qualifies.
                if (element.Visibility != Visibility.Visible)
                {
                    RemoveHiddenContent_FromParent(element, element.Parent);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the recursive Förtryckt overload to each top-level child of every page.
        /// </summary>
        private static void SetupAsFörtryckt(FixedDocument fixedDocument)
        {
            foreach (PageContent pageContent in fixedDocument.Pages)
            {
                FixedPage page = pageContent.Child;
                foreach (UIElement child in page.Children)
                    SetupAsFörtryckt(child as System.Windows.Controls.Canvas);
            }
        }

        /// <summary>
        /// Förtryckt pass: only TextBoxes tagged XF, LF or CXF are collapsed, and every other
        /// element keeps its visibility. Expanders tagged "ES" and their content are skipped.
        /// </summary>
        private static void SetupAsFörtryckt(object obj)
        {
            Type type = obj.GetType();
            if (type == typeof(System.Windows.Controls.Expander))
            {
                System.Windows.Controls.Expander expander = (System.Windows.Controls.Expander)obj;
                if (expander.Tag != null && expander.Tag.ToString() == "ES")
                    return;

                if (expander.Content.GetType() == typeof(System.Windows.Controls.Grid))
                    SetupAsFörtryckt(expander.Content);
            }
            else if (type == typeof(System.Windows.Controls.TabControl))
            {
                foreach (object item in ((System.Windows.Controls.TabControl)obj).Items)
                    SetupAsFörtryckt(item);
            }
            else if (type == typeof(System.Windows.Controls.TabItem))
            {
                System.Windows.Controls.TabItem tab = (System.Windows.Controls.TabItem)obj;
                if (tab.Content != null)
                    SetupAsFörtryckt(tab.Content);
            }
            else if (type == typeof(System.Windows.Controls.Canvas) || type == typeof(System.Windows.Controls.Grid) || type == typeof(System.Windows.Controls.StackPanel))
            {
                foreach (UIElement child in ((System.Windows.Controls.Panel)obj).Children)
                    SetupAsFörtryckt(child);
            }
            else if (type == typeof(System.Windows.Controls.TextBox))
            {
                System.Windows.Controls.TextBox textBox = (System.Windows.Controls.TextBox)obj;
                // Every TextBox reached here must carry a non-null Tag.
                string tag = textBox.Tag.ToString();
                if (tag == "XF" || tag == "LF" || tag == "CXF")
                    textBox.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Applies the recursive SKV overload to each top-level child of every page.
        /// </summary>
        private static void SetupAsSKV(FixedDocument fixedDocument)
        {
            foreach (PageContent pageContent in fixedDocument.Pages)
            {
                FixedPage page = pageContent.Child;
                foreach (UIElement child in page.Children)
                    SetupAsSKV(child as System.Windows.Controls.Canvas);
            }
        }

        /// <summary>
        /// SKV pass. Canvas tags that are strings get "-SKV" appended, so a tag "Page1" becomes
        /// "Page1-SKV", before the children are visited. TextBlocks, CheckBoxes, RadioButtons,
        /// Rectangles, Glyphs and Images are collapsed unconditionally. Buttons and RichTextBoxes
        /// are kept, and TextBoxes and Paths follow the rules below.
        /// </summary>
        private static void SetupAsSKV(object obj)
        {
            Type type = obj.GetType();
            if (type == typeof(System.Windows.Controls.Expander))
            {
                System.Windows.Controls.Expander expander = (System.Windows.Controls.Expander)obj;
                if (expander.Tag != null && expander.Tag.ToString() == "ES")
                    return;

                if (expander.Content.GetType() == typeof(System.Windows.Controls.Grid))
                    SetupAsSKV(expander.Content);
            }
            else if (type == typeof(System.Windows.Controls.TabControl))
            {
                foreach (object item in ((System.Windows.Controls.TabControl)obj).Items)
                    SetupAsSKV(item);
            }
            else if (type == typeof(System.Windows.Controls.TabItem))
            {
                System.Windows.Controls.TabItem tab = (System.Windows.Controls.TabItem)obj;
                if (tab.Content != null)
                    SetupAsSKV(tab.Content);
            }
            else if (type == typeof(System.Windows.Controls.Canvas))
            {
                System.Windows.Controls.Canvas canvas = (System.Windows.Controls.Canvas)obj;
                if (canvas.Tag != null && canvas.Tag.GetType() == typeof(string))
                    canvas.Tag = canvas.Tag.ToString() + "-SKV";

                foreach (UIElement child in canvas.Children)
                    SetupAsSKV(child);
            }
            else if (type == typeof(System.Windows.Controls.Grid) || type == typeof(System.Windows.Controls.StackPanel))
            {
                foreach (UIElement child in ((System.Windows.Controls.Panel)obj).Children)
                    SetupAsSKV(child);
            }
            else if (type == typeof(System.Windows.Controls.TextBox))
            {
                System.Windows.Controls.TextBox textBox = (System.Windows.Controls.TextBox)obj;
                string tag = textBox.Tag.ToString();
                // Tags L, LF, D, DD, F and FD always stay visible. X, CX, CXF, XF, P, A, Z1, Z1_S1
                // and Z2 stay only when they hold text, and any other tag is collapsed. For
                // example, an XF box with empty Text is collapsed, while one holding "100" stays.
                bool visible = false;
                if (tag == "L" || tag == "LF" || tag == "D" || tag == "DD" || tag == "F" || tag == "FD")
                    visible = true;
                else if (tag == "X" || tag == "CX" || tag == "CXF" || tag == "XF" || tag == "P" || tag == "A" || tag == "Z1" || tag == "Z1_S1" || tag == "Z2")
                    visible = textBox.Text.Length != 0;

                if (!visible)
                    textBox.Visibility = Visibility.Collapsed;
            }
            else if (type == typeof(System.Windows.Controls.TextBlock) || type == typeof(System.Windows.Controls.CheckBox) ||
                     type == typeof(System.Windows.Controls.RadioButton) || type == typeof(System.Windows.Shapes.Rectangle) ||
                     type == typeof(System.Windows.Documents.Glyphs) || type == typeof(System.Windows.Controls.Image))
            {
                ((UIElement)obj).Visibility = Visibility.Collapsed;
            }
            else if (type == typeof(System.Windows.Controls.Button) || type == typeof(System.Windows.Controls.RichTextBox))
            {
                return;
            }
            else if (type == typeof(System.Windows.Shapes.Path))
            {
                System.Windows.Shapes.Path path = (System.Windows.Shapes.Path)obj;
                // Paths whose Name contains TemporaryLine survive; every other Path is collapsed.
                if (!path.Name.Contains("TemporaryLine"))
                    path.Visibility = Visibility.Collapsed;
            }
            else
            {
                // An element type not listed above shows a quick message and is left unchanged.
                Dialogs.QuickMessage.Show("SKV element not valid");
            }
        }
        #endregion

        public partial class DataInformation
        {
            

#region Variables
            /// <summary>
            /// Report key given by the caller; it is compared with fixed names to choose the page
            /// orientation and the footer style.
            /// </summary>
            public string report;
            public List<object> dataList = new List<object>();
            /// <summary>
            /// Collects the footer Text items that SetNormalFooter builds.
            /// </summary>
            public List<object> headerDataList = new List<object>();
            public FixedDocument fixedDocument;
            public List<string> headerDataListBenamning;
            Column headerColumn;
            int CurrentRow;
            int CurrentCarrierRow;
            /// <summary>
            /// Page number box, which SetNormalFooter places at the right end of the footer line.
            /// </summary>
            Text pageNumberInfo = new Text();
            /// <summary>
            /// Overwritten from showPageNr only for skatteberäkning reports whose skatteberakning
            /// footer option is set.
            /// </summary>
            bool usePageNumber = true;
            bool useHeader = true;
            public double HeaderYOffsetOfElements = 0;
            #endregion


            public DataInformation() { }
            /// <summary>
            /// The constructor does the whole build. It loads default heights, turns on
            /// HorizontalPage for the keys SpecifikationLiggande, UTD, UTD2 and LISTALIGGANDE, and
            /// sets up the footer. It then calls Initialize, after which the outer Initialize reads
            /// fixedDocument.
            /// </summary>
            public DataInformation(string _report)
            {
                PreviewDialogDefaultHeightManager.LoadDefaultHeights();

                report = _report;
                HorizontalPage = false;
                if (report == "SpecifikationLiggande" || report == "UTD" || report == "UTD2" || report == "LISTALIGGANDE")
                    HorizontalPage = true;

                SetupDefaults();

                this.Initialize();
            }


            /// <summary>
            /// Chooses the footer. Only when IsSkatteberakingReport is true and skatteberakning is
            /// set does it pick a logo footer, a text-only footer (when any of text1 to text3 is
            /// non-empty) or SetNormalFooter. In every other case SetDefaultFooter runs. Each of
            /// the three inner branches clears normalFooter, so the default footer is never added
            /// on top of them.
            /// </summary>
            public void SetupDefaults()
            {
                WinSkattMain.CPrintSettingsManager.FootNoteVariables footNoteVariables = WinSkattMain.CPrintSettingsManager.GetFootNoteVariables();

                bool normalFooter = true;
                if (IsSkatteberakingReport())
                {
                    if (footNoteVariables.skatteberakning)
                    {
                        usePageNumber = footNoteVariables.showPageNr;

                        if (footNoteVariables.showLogotyp)
                        {
                            SetFooterWithLogo(footNoteVariables);
                            normalFooter = false;
                        }
                        else
                        {
                            if (footNoteVariables.text1.Length > 0 || footNoteVariables.text2.Length > 0 || footNoteVariables.text3.Length > 0)
                            {
                                SetFooterWithTextOnly(footNoteVariables);
                                normalFooter = false;
                            }
                            else
                            {
                                SetNormalFooter(footNoteVariables);
                                normalFooter = false;
                            }
                        }
                    }
                }

                if(normalFooter)
                    SetDefaultFooter();
            }
            /// <summary>
            /// Places the footer pieces on one baseline 15 units below the printable bottom, at
            /// PageSizeY - PageYOffset + 15. The page number box is 50 wide and right-aligned,
            /// ending at PageSizeX - PageXOffset. The date or time box is 100 wide and starts at
            /// PageSizeX * 0.5 - 50, so its centre sits at the page centre. The version and date
            /// items are tagged IgnoreForHeaderStyle and added to headerDataList.
            /// </summary>
            void SetNormalFooter(WinSkattMain.CPrintSettingsManager.FootNoteVariables footNoteVariables)
            {
                Text txt = null;
                pageNumberInfo.Width = 50;
                pageNumberInfo.PosX = PageSizeX - PageXOffset - pageNumberInfo.Width;
                pageNumberInfo.ForceSetPosY = PageSizeY - PageYOffset + 15;
                pageNumberInfo.TextAlignment = TextAlignment.Right;
                pageNumberInfo.UserData = "IgnoreForHeaderStyle";

                if (footNoteVariables.showVersion)
                {
                    txt = new Text();
                    txt.Content = "Skatt 2013.5.107";
                    txt.ForceSetPosY = pageNumberInfo.ForceSetPosY;
                    txt.UserData = "IgnoreForHeaderStyle";
                    txt.Width = 200;

                    headerDataList.Add(txt);
                }

                if (footNoteVariables.showDate || footNoteVariables.showClock)
                {
                    txt = new Text();
                    txt.PosX = PageSizeX * 0.5 - 50;
                    txt.ForceSetPosY = pageNumberInfo.ForceSetPosY;
                    txt.UserData = "IgnoreForHeaderStyle";
                    txt.Width = 100;
                    txt.TextAlignment = TextAlignment.Center;

                    // When both are enabled, date and clock are joined by a space. Both use the
                    // current culture's short formats.
                    if(footNoteVariables.showDate && footNoteVariables.showClock)
                        txt.Content = DateTime.Today.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
                    else if (footNoteVariables.showDate)
                        txt.Content = DateTime.Today.ToShortDateString();
                    else if (footNoteVariables.showClock)
                        txt.Content = DateTime.Now.ToShortTimeString();

                    headerDataList.Add(txt);
                }
            }

        }

        public static object userData = null;
        public static object printDialogUserData = null;

        /// <summary>
        /// Shared height manager whose defaults are reloaded each time a report-based
        /// DataInformation is constructed.
        /// </summary>
        public static DefaultHeightManager PreviewDialogDefaultHeightManager = new DefaultHeightManager();
    }
}
