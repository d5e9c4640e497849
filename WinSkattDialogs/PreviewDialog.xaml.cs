/*
 * Builds a fixed document of form pages and shows it in a preview window with a page thumbnail
 * strip, text search, zoom and printing, and offers static helpers that build the same document
 * without showing the window. Initialize renders the forms through the print engine, sorts and
 * post-processes the pages, and for a shown window hands the result to BaseInitialize, which
 * attaches it to the viewer and adds one placeholder thumbnail per page. Thumbnails are drawn
 * lazily: the first time a thumbnail border becomes visible its page is rendered once and the
 * border is marked so it is not drawn again. Printing passes the viewer's document through
 * InitializeFixedDocumentForPrint, which returns it unchanged unless some page is horizontal, in
 * which case it builds a portrait copy with the horizontal canvases rotated. Default heights and
 * window placement are loaded when the window is set up and written back when it closes, and the
 * zoom slider keeps its value in the registry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WinSkattMainClass;
using CorePrintEngine;
using CoreFormModel;
using System.Windows.Xps.Packaging;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Printing;
using System.Drawing.Imaging;
using CommonWinSkattFunctions;
using CoreSharedResources.Dialogs;

namespace WinSkattDialogs
{
    /// <summary>
    /// Interaction logic for PreviewDialog.xaml
    /// </summary>
    public partial class PreviewDialog : System.Windows.Window
    {
        /// <summary>
        /// Supplies the per-page names shown in the thumbnail captions; it is initialized against
        /// the viewer before the thumbnails are built and cleared right after, so names are only
        /// available during that step.
        /// </summary>
        public PageOverrideManager pageOverrideManager = new PageOverrideManager();
        /// <summary>
        /// Holds the search state for the toolbar search box; an empty search text is used to reset
        /// it.
        /// </summary>
        public SearchSelector searchSelector = new SearchSelector();

        /// <summary>
        /// Default heights are loaded before InitializeComponent, so they are already in place
        /// while the XAML elements are created.
        /// </summary>
        public PreviewDialog()
        {
            PreviewDialogDefaultHeightManager.LoadDefaultHeights();
            InitializeComponent();
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // Closes the loading dialog that was kept open while the document was being built,
            // then brings the preview window to the front.
            LoadingDlg.ForceClose();
            this.Activate();
            GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }

        /// <summary>
        /// The heights are read from the viewer before its document is detached, since
        /// GenerateDefaultHeights works on the viewer as it is at that moment.
        /// </summary>
        private void WindowClosed(object sender, EventArgs e)
        {
            this.ClearPageThumbnails();
            PreviewDialogDefaultHeightManager.GenerateDefaultHeights(this.DocumentViewer);
            GeneralDialogFunctions.UpdateWindowToRegistry(GeneralDialogFunctions.Registry.PREVIEWDLG, this);
            DocumentViewer.Document = null;
        }

        /// <summary>
        /// Reorders the elements of each page's first canvas into reading order: top to bottom and,
        /// for equal tops, left to right. Each page is expected to hold a Canvas as its first
        /// child. A page with elements at tops 50, 10 and 10, and lefts 0, 30 and 5, ends up
        /// ordered (10,5), (10,30), (50,0).
        /// </summary>
        public static void SortElementsInFixedDocument(FixedDocument fixedDocument)
        {
            for (int i = 0; i < fixedDocument.Pages.Count; i++)
            {
                FixedPage fp = fixedDocument.Pages[i].Child;
                Canvas canvas = fp.Children[0] as Canvas;

                // The children are copied into a list first because a UIElementCollection cannot
                // be sorted in place.
                List<UIElement> elementList = new List<UIElement>();
                for (int j = 0; j < canvas.Children.Count; j++)
                {
                    UIElement element = canvas.Children[j];
                    elementList.Add(element);
                }

                elementList.Sort(
                    delegate(UIElement obj0, UIElement obj1)
                    {
                        double xPos0 = Canvas.GetLeft(obj0);
                        double yPos0 = Canvas.GetTop(obj0);
                        double xPos1 = Canvas.GetLeft(obj1);
                        double yPos1 = Canvas.GetTop(obj1);

                        // Elements with no top or left set return NaN from Canvas.GetTop or
                        // GetLeft, and double.CompareTo ranks NaN before every number, so such
                        // elements sort to the front.
                        if (yPos0 != yPos1)
                        {
                            return yPos0.CompareTo(yPos1);
                        }
                        else
                        {
                            return(xPos0.CompareTo(xPos1));
                        }
                    }
                );
                
                // Clearing the collection before re-adding detaches each element, so it can be
                // added again to the same canvas in its new position.
                canvas.Children.Clear();
                for (int j = 0; j < elementList.Count; j++)
                {
                    UIElement element = elementList[j];
                    canvas.Children.Add(element);
                }
                elementList.Clear();
                canvas.UpdateLayout();
            }
        }

        /// <summary>
        /// A canvas counts as horizontal only when its width and height exactly equal the
        /// configured horizontal page size. Any other size, including a near match, is treated as
        /// not horizontal.
        /// </summary>
        public static bool IsPageHorizontal(Canvas canvas)
        {
            return canvas.Width == PreviewDialog.DataInformation.HorizontalPageSizeX &&
                canvas.Height == PreviewDialog.DataInformation.HorizontalPageSizeY;
        }

        /// <summary>
        /// Returns true as soon as any page's first canvas is horizontal. An empty document returns
        /// false.
        /// </summary>
        public static bool HasFixedDocumentHorizontalPage(FixedDocument fixedDocument)
        {
            for (int i = 0; i < fixedDocument.Pages.Count; i++)
            {
                FixedPage fp = fixedDocument.Pages[i].Child;
                Canvas canvas = fp.Children[0] as Canvas;
                if (PreviewDialog.IsPageHorizontal(canvas))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false at the first non-horizontal page. An empty document returns true, because
        /// no page contradicts the condition.
        /// </summary>
        public static bool HasFixedDocumentOnlyHorizontalPages(FixedDocument fixedDocument)
        {
            for (int i = 0; i < fixedDocument.Pages.Count; i++)
            {
                FixedPage fp = fixedDocument.Pages[i].Child;
                Canvas canvas = fp.Children[0] as Canvas;
                if (!PreviewDialog.IsPageHorizontal(canvas))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the input document itself when no page is horizontal, and otherwise a new
        /// portrait-sized document built page by page. Worksheet canvases are cloned whole. Other
        /// canvases are rebuilt from their TextBlock and Rectangle children only, and any other
        /// element type is left out of the copy. Horizontal pages are dropped entirely when type
        /// contains "Word". With the default empty type, every page is kept.
        /// </summary>
        public static FixedDocument InitializeFixedDocumentForPrint(FixedDocument fixedDocument, string type = "")
        {
            if (!PreviewDialog.HasFixedDocumentHorizontalPage(fixedDocument))
            {
                return fixedDocument;
            }

            // The new document's paginator uses the portrait page size, so both rotated horizontal
            // pages and ordinary pages print on the same sheet size.
            FixedDocument returnDocument = new FixedDocument();
            returnDocument.DocumentPaginator.PageSize = new Size(
                PreviewDialog.DataInformation.PageSizeX, PreviewDialog.DataInformation.PageSizeY);

            for (int i = 0; i < fixedDocument.Pages.Count; i++)
            {
                FixedPage fp = fixedDocument.Pages[i].Child;
                Canvas canvas = fp.Children[0] as Canvas;

                if (PreviewDialog.IsPageHorizontal(canvas) && type.Contains("Word"))
                {
                    continue;
                }

                PageContent pageContent = new PageContent();
                FixedPage returnFixedPage = new FixedPage();
                // Worksheet canvases are copied whole through XAML serialisation, because the
                // canvas may have only one parent and the source document must keep its page.
                if (canvas.Tag != null && canvas.Tag.ToString().Contains("Worksheet"))
                {
                    returnFixedPage.Children.Add((Canvas)System.Windows.Markup.XamlReader.Parse(
                        System.Windows.Markup.XamlWriter.Save(canvas)));
                    ((System.Windows.Markup.IAddChild)pageContent).AddChild(returnFixedPage);
                    returnDocument.Pages.Add(pageContent);
                }
                else
                {
                    // The rebuilt canvas keeps the source canvas size and Tag. It is not the
                    // source canvas itself, so the viewer's document keeps all of its pages
                    // intact.
                    Canvas returnCanvas = new Canvas();
                    returnCanvas.Width = canvas.Width;
                    returnCanvas.Height = canvas.Height;
                    returnCanvas.Background = Brushes.White;
                    returnCanvas.Tag = canvas.Tag;

                    FixedPage.SetLeft(returnCanvas, 0);
                    FixedPage.SetTop(returnCanvas, 0);

                    returnFixedPage.Width = PreviewDialog.DataInformation.PageSizeX;
                    returnFixedPage.Height = PreviewDialog.DataInformation.PageSizeY;
                    returnFixedPage.Cursor = Cursors.Arrow;
                    returnFixedPage.Children.Add(returnCanvas);
                    ((System.Windows.Markup.IAddChild)pageContent).AddChild(returnFixedPage);
                    returnDocument.Pages.Add(pageContent);

                    for (int j = 0; j < canvas.Children.Count; j++)
                    {
                        UIElement element = canvas.Children[j];

                        // The exact-type check means subclasses of TextBlock and Rectangle are not
                        // copied.
                        if(element.GetType() == typeof(TextBlock))
                        {
                            // Only the properties listed here are carried over, plus the source
                            // element's top position, which is passed to AddElementToCanvas. Text
                            // that does not fit is trimmed with an ellipsis, whatever the source's
                            // trimming setting was.
                            TextBlock returnBlock = new TextBlock();
                            TextBlock block = element as TextBlock;
                            returnBlock.Tag = block.Tag;
                            returnBlock.Background = null;
                            returnBlock.Text = block.Text;
                            returnBlock.FontSize = block.FontSize;
                            returnBlock.Width = block.Width;
                            returnBlock.Foreground = block.Foreground;
                            returnBlock.FontFamily = block.FontFamily;
                            returnBlock.TextDecorations = block.TextDecorations;
                            returnBlock.FontStyle = block.FontStyle;
                            returnBlock.FontWeight = block.FontWeight;
                            returnBlock.TextWrapping = block.TextWrapping;
                            returnBlock.HorizontalAlignment = block.HorizontalAlignment;
                            returnBlock.VerticalAlignment = block.VerticalAlignment;
                            returnBlock.TextAlignment = block.TextAlignment;
                            returnBlock.TextTrimming = System.Windows.TextTrimming.CharacterEllipsis;
                            PreviewDialog.DataInformation.AddElementToCanvas(
                                returnBlock, returnCanvas, Canvas.GetTop(element));
                        }
                        else if(element.GetType() == typeof(System.Windows.Shapes.Rectangle))
                        {
                            System.Windows.Shapes.Rectangle returnRect = new System.Windows.Shapes.Rectangle();
                            System.Windows.Shapes.Rectangle rect = element as System.Windows.Shapes.Rectangle;
                            returnRect.Tag = rect.Tag;
                            returnRect.Height = rect.Height;
                            returnRect.Width = rect.Width;
                            returnRect.Fill = rect.Fill;
                            PreviewDialog.DataInformation.AddElementToCanvas(
                                returnRect, returnCanvas, Canvas.GetTop(element));
                        }
                    }

                    // A 90 degree rotation about the canvas's top-left corner swings the content
                    // to the left of the origin by the canvas height. The left margin of the same
                    // size moves it back onto the page. For a canvas 800 wide and 600 tall, the
                    // rotated content would span x from -600 to 0 and y from 0 to 800. The 600
                    // margin shifts it to span 0 to 600 across and 800 down, which fits a portrait
                    // page.
                    if (PreviewDialog.IsPageHorizontal(returnCanvas))
                    {
                        RotateTransform rotateTransform = new RotateTransform(90);
                        TransformGroup transformGroup = new TransformGroup();
                        transformGroup.Children.Add(rotateTransform);
                        returnCanvas.RenderTransform = transformGroup;
                        returnCanvas.Margin = new Thickness(returnCanvas.Height, 0, 0, 0);
                    }
                    returnCanvas.UpdateLayout();
                }
            }
            return returnDocument;
        }


        /// <summary>
        /// Any exception raised while choosing a printer or printing is caught and reported with a
        /// single error message box, so a failed print leaves the preview open.
        /// </summary>
        public void Print_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The search state is reset before printing, using the empty search that
                // SearchTextChanged also sends.
                this.searchSelector.Search("", null, null);
                PrintDialog printDialog = new PrintDialog();
                printDialog.UserPageRangeEnabled = true;
                Nullable<Boolean> print = printDialog.ShowDialog();
                // ShowDialog returns a nullable bool, and only an explicit true (the user
                // confirmed) leads to printing.
                if (print == true)
                {
                    // For a user page range, the print copy's paginator is wrapped so that only
                    // the chosen range is passed to the printer.
                    if (printDialog.PageRangeSelection == PageRangeSelection.UserPages)
                    {
                        UserDocumentPaginator userDocumentPaginator = new UserDocumentPaginator(
                            PreviewDialog.InitializeFixedDocumentForPrint(DocumentViewer.Document as FixedDocument).DocumentPaginator,
                            printDialog.PageRange);
                        printDialog.PrintDocument(userDocumentPaginator, "Skriv ut");
                    }
                    else
                    {
                        // When the chosen queue's full name contains this text, the print copy
                        // goes to the main class's Print method as a one-element list instead of
                        // being sent straight to the print dialog.
                        if (printDialog.PrintQueue.FullName.Contains("Programgruppen"))
                        {
                            FixedDocument document = DocumentViewer.Document as FixedDocument;

                            List<FixedDocument> documents = new List<FixedDocument>();
                            documents.Add(PreviewDialog.InitializeFixedDocumentForPrint(document));

                            WinSkattMainClass.WinSkattMain.Instance.Print(documents, true);
                        }
                        else
                        {
                            printDialog.PrintDocument(PreviewDialog.InitializeFixedDocumentForPrint(DocumentViewer.Document as FixedDocument).DocumentPaginator, "Skriv ut");
                        }
                    }
                }
            }
            catch
            {
                QuickMessage.Show("Fel i utskrift.", "Fel", QuickMessage.Type.OK, QuickMessage.Image.Error);
            }
        }

        /// <summary>
        /// Looks up the Next and Previous buttons by name in the text box's parent toolbar, so the
        /// box and both buttons must sit in the same ToolBar. Emptying the box resets the search
        /// and disables both buttons. Any text enables them, but no search starts until Return is
        /// pressed or a button is clicked.
        /// </summary>
        public void SearchTextChanged(object sender, TextChangedEventArgs e)
        {
            System.Windows.Controls.TextBox textBox = sender as System.Windows.Controls.TextBox;
            System.Windows.Controls.ToolBar toolBar = (textBox.Parent as System.Windows.Controls.ToolBar);
            ActiproSoftware.Windows.Controls.Ribbon.Controls.Button next = toolBar.FindName("PreviewDlgNext") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
            ActiproSoftware.Windows.Controls.Ribbon.Controls.Button previous = toolBar.FindName("PreviewDlgPrevious") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
            
            if (textBox.Text == "")
            {
                this.searchSelector.Search("", null, null);                
                next.IsEnabled = false;
                previous.IsEnabled = false;             
            }
            else
            {
                next.IsEnabled = true;
                previous.IsEnabled = true;
            }
        }

        /// <summary>
        /// Only the Return key starts a search. The viewer and thumbnail list are passed along so
        /// the search can work on both.
        /// </summary>
        public void SearchTextKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                System.Windows.Controls.TextBox textBox = sender as System.Windows.Controls.TextBox;
                this.searchSelector.Search(textBox.Text, this.DocumentViewer, this.ThumbnailListBox);
            }
        }

        /// <summary>
        /// Finds the search box by name in the button's parent toolbar and repeats the search with
        /// its current text.
        /// </summary>
        public void SearchTextNext_Clicked(object sender, RoutedEventArgs e)
        {
            ActiproSoftware.Windows.Controls.Ribbon.Controls.Button button = sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
            System.Windows.Controls.ToolBar toolBar = button.Parent as System.Windows.Controls.ToolBar;

            System.Windows.Controls.TextBox textBox = toolBar.FindName("PreviewDlgSearchTextBox") as System.Windows.Controls.TextBox;            
            this.searchSelector.Search(textBox.Text, this.DocumentViewer, this.ThumbnailListBox);
        }

        /// <summary>
        /// Same lookup as the Next handler. The extra true argument passed to Search is the only
        /// difference between the two handlers.
        /// </summary>
        public void SearchTextPrevious_Clicked(object sender, RoutedEventArgs e)
        {
            ActiproSoftware.Windows.Controls.Ribbon.Controls.Button button = sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
            System.Windows.Controls.ToolBar toolBar = button.Parent as System.Windows.Controls.ToolBar;

            System.Windows.Controls.TextBox textBox = toolBar.FindName("PreviewDlgSearchTextBox") as System.Windows.Controls.TextBox;
            this.searchSelector.Search(textBox.Text, this.DocumentViewer, this.ThumbnailListBox, true);
        }

        /// <summary>
        /// Page numbers run from 1 to numOfPages, and the loading dialog text is updated for each
        /// page as it is set up. After all placeholders are added, the list's current item is moved
        /// to the first entry.
        /// </summary>
        private void SetupPageThumbnails(int numOfPages, string report)
        {
            for (int i = 1; i <= numOfPages; i++)
            {
                LoadingDlg.SetText("Skapar genväg till sida " + i.ToString() + " av " + numOfPages.ToString());
                SetupPageThumbnail(i, report);
            }
            ThumbnailListBox.Items.MoveCurrentToPosition(0);
        }

        /// <summary>
        /// Draws one page into the bitmap that SetupPageThumbnail created for it. A visual can have
        /// only one parent, so the page's canvases are moved into a temporary FixedPage, rendered
        /// through a Viewbox scaled to the bitmap's pixel size, and then moved back. If the final
        /// loop were skipped, the page in the viewer would be left empty.
        /// </summary>
        private void RenderPageThumbnail(int pageNumber)
        {
            DocumentPaginator paginator = (DocumentViewer.Document as FixedDocument).DocumentPaginator;
            DocumentPage dp = paginator.GetPage(pageNumber - 1);
            FixedPage fixedPage = dp.Visual as FixedPage;

            FixedPage copiedPage = new FixedPage();
            copiedPage.Width = fixedPage.Width;
            copiedPage.Height = fixedPage.Height;
            // Each child is removed from the source page before it is added to the copy, because
            // adding a child that still has a parent throws.
            while (fixedPage.Children.Count > 0)
            {
                Canvas canvas = fixedPage.Children[0] as Canvas;
                fixedPage.Children.RemoveAt(0);
                copiedPage.Children.Add(canvas);
            }

            // pageNumber is 1-based, while the thumbnail list is 0-based. The Border is taken as
            // the last child of the item's StackPanel, which matches the order in which
            // SetupPageThumbnail adds the caption and the border.
            StackPanel stackPanel = (ThumbnailListBox.Items[pageNumber - 1]) as StackPanel;
            Border border = stackPanel.Children[stackPanel.Children.Count - 1] as Border;
            System.Windows.Controls.Image image = border.Child as System.Windows.Controls.Image;
            RenderTargetBitmap rtb = image.Source as RenderTargetBitmap;
            Size _size = new Size(rtb.PixelWidth, rtb.PixelHeight);
            Viewbox viewbox = new Viewbox();
            viewbox.Child = copiedPage;
            viewbox.Measure(_size);
            viewbox.Arrange(new Rect(0, 0, _size.Width, _size.Height));
            viewbox.UpdateLayout();
            rtb.Render(viewbox);
            // Detaching the copied page from the Viewbox frees it to give its canvases back below.
            viewbox.Child = null;
            viewbox = null;

            while (copiedPage.Children.Count > 0)
            {
                Canvas canvas = copiedPage.Children[0] as Canvas;
                copiedPage.Children.RemoveAt(0);
                fixedPage.Children.Add(canvas);
            }
        }

        /// <summary>
        /// Builds the caption and an empty bitmap for one page and adds them as a StackPanel item;
        /// the page itself is drawn later, when the border first becomes visible. The border's Tag
        /// holds the 1-based page number, and an empty Uid marks the thumbnail as not yet rendered.
        /// </summary>
        private void SetupPageThumbnail(int pageNumber, string report)
        {
            System.Windows.Controls.TextBlock pageText = new System.Windows.Controls.TextBlock();
            pageText.Text = "Sida " + pageNumber.ToString();
            pageText.FontSize = 10;
            pageText.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            pageText.Margin = new System.Windows.Thickness(0, 10, 0, 3);
            pageText.Focusable = false;
            pageText.IsHitTestVisible = false;

            // The page name is looked up with a 0-based index and is appended to the caption only
            // when it is non-empty.
            string pageName = pageOverrideManager.GetPageName(pageNumber - 1);
            if (pageName.Length > 0)
            {
                pageText.Text += ": " + pageName;
            }

            DocumentPaginator paginator = (DocumentViewer.Document as FixedDocument).DocumentPaginator;
            DocumentPage dp = paginator.GetPage(pageNumber - 1);            
            FixedPage fixedPage = dp.Visual as FixedPage;            
            
            // The bitmap is 15 percent of the page size in device-independent units at 96 dpi, cut
            // down to whole pixels. A page 794 wide and 1123 tall gives 119.1 by 168.45, so a 119
            // by 168 pixel bitmap.
            Size renderSize = new Size(fixedPage.Width * 0.15, fixedPage.Height * 0.15);

            RenderTargetBitmap renderTarget = new RenderTargetBitmap((int)renderSize.Width, (int)renderSize.Height, 96, 96, PixelFormats.Default);
            renderTarget.Clear();

            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
            image.Source = renderTarget;
            image.Height = PageThumbnailHeight;

            System.Windows.Controls.Border border = new System.Windows.Controls.Border();
            border.BorderThickness = new System.Windows.Thickness(2);
            border.Height = PageThumbnailHeight;
            border.BorderBrush = System.Windows.Media.Brushes.Black;
            border.Tag = pageNumber;
            border.IsVisibleChanged += new System.Windows.DependencyPropertyChangedEventHandler(Thumbnail_IsVisibleChanged);
            border.Uid = "";
            border.Child = image;
                        
            System.Windows.Controls.StackPanel stackPanel = new System.Windows.Controls.StackPanel();
            stackPanel.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            stackPanel.Orientation = System.Windows.Controls.Orientation.Vertical;
            stackPanel.Children.Add(pageText);
            stackPanel.Children.Add(border);
            stackPanel.UpdateLayout();

            ThumbnailListBox.Items.Add(stackPanel);
        }
        
        /// <summary>
        /// Renders the page the first time its border becomes visible. It then sets the Uid to
        /// "Rendered", so later visibility changes do not draw the page again.
        /// </summary>
        private void Thumbnail_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == true)
            {
                System.Windows.Controls.Border border = sender as System.Windows.Controls.Border;
                if (border.Uid == "")
                {
                    int pageNumber = (int)border.Tag;
                    this.RenderPageThumbnail(pageNumber);
                    border.Uid = "Rendered";
                }
            }
        }

        /// <summary>
        /// Unsubscribes each border's visibility handler and detaches the bitmap, image and border
        /// from their item. The list is then emptied. A new delegate for the same method and target
        /// counts as equal to the original, so the -= does remove the handler. The border is taken
        /// at index 1, which matches the caption-then-border order used when the item was built.
        /// </summary>
        private void ClearPageThumbnails()
        {
            for(int i = 0; i < ThumbnailListBox.Items.Count; i++)
            {
                StackPanel sp = ThumbnailListBox.Items[i] as StackPanel;
                Border border = sp.Children[1] as Border;
                System.Windows.Controls.Image image = border.Child as System.Windows.Controls.Image;
                RenderTargetBitmap rtb = image.Source as RenderTargetBitmap;
                border.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(Thumbnail_IsVisibleChanged);
                rtb.Clear();
                rtb = null;
                border.Child = null;
                sp.Children.Clear();
                image.Source = null;
                sp = null;
                border = null;
                image = null;
            }
            ThumbnailListBox.Items.Clear();
        }
        
        /// <summary>
        /// Shorthand for showing a document with an empty report string.
        /// </summary>
        private void BaseInitialize(FixedDocument fixedDocument)
        {
            BaseInitialize(fixedDocument, "");
        }

        /// <summary>
        /// Every child of every page is cast to Canvas and laid out before the document is given to
        /// the viewer. A child of any other type would make the cast return null and the
        /// UpdateLayout call throw.
        /// </summary>
        private void BaseInitialize(FixedDocument fixedDocument, string report)
        {
            LoadingDlg.SetText("Förbereder visning");

            for (int i = 0; i < fixedDocument.Pages.Count; i++)
            {
                FixedPage fp = fixedDocument.Pages[i].Child;
                for (int j = 0; j < fp.Children.Count; j++)
                {
                    Canvas canvas = fp.Children[j] as Canvas;
                    canvas.UpdateLayout();
                }
            }

            DocumentViewer.Document = fixedDocument;

            // The viewer's VerticalOffset has no public change event, so a
            // DependencyPropertyDescriptor is used to be told whenever it changes.
            System.ComponentModel.DependencyPropertyDescriptor dpd =
    System.ComponentModel.DependencyPropertyDescriptor.FromProperty(System.Windows.Controls.DocumentViewer.VerticalOffsetProperty, typeof(System.Windows.Controls.DocumentViewer));

            dpd.AddValueChanged(this.DocumentViewer, delegate {
                DocumentViewerVerticalOffsetChanged();
            });

            // The override manager must be initialized before the thumbnails are built, because
            // SetupPageThumbnail asks it for each page's name. It is cleared once they exist.
            pageOverrideManager.Initialize(DocumentViewer);

            this.SetupPageThumbnails(fixedDocument.Pages.Count, report);
            pageOverrideManager.Clear();
            // Moves the loading dialog's progress to its last element, then restores the window's
            // saved placement.
            LoadingDlg.SetCurrentElement(LoadingDlg.GetNumberOfElements());

            GeneralDialogFunctions.UpdateWindowFromRegistry(GeneralDialogFunctions.Registry.PREVIEWDLG, this, true);
        }

        /// <summary>
        /// Escape closes the preview. Handling it in PreviewKeyDown catches the key before focused
        /// child controls receive it.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// The slider value is a scale factor and the viewer's Zoom is a percentage, so a slider
        /// value of 1.5 gives a zoom of 150. The viewer can still be null when the slider first
        /// fires while the XAML is loading, but the value is written to the registry in either
        /// case.
        /// </summary>
        public void PreviewDlgScaleSliderFormValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var slider = sender as System.Windows.Controls.Slider;

            if (this.DocumentViewer != null)
            {
                this.DocumentViewer.Zoom = slider.Value * 100;
            }

            var registry = WinSkattMain.Instance.GetRegistry(@"Software\BL\BL Skatt\BL Skatt tax 2013\installningar");
            registry.Write("PreviewDlgZoom", slider.Value);
        }

        /// <summary>
        /// Restores the saved zoom value when one exists and then writes the slider's current value
        /// back, so the registry holds a value from the first run onward.
        /// </summary>
        public void PreviewDlgScaleSliderInitialized(object sender, EventArgs e)
        {
            var slider = sender as System.Windows.Controls.Slider;
            var registry = WinSkattMain.Instance.GetRegistry(@"Software\BL\BL Skatt\BL Skatt tax 2013\installningar");
            string valueStr = registry.Read("PreviewDlgZoom");
            if (valueStr != null)
            {
                double value = double.Parse(valueStr);
                slider.Value = value;
            }
            registry.Write("PreviewDlgZoom", slider.Value);
        }

        /// <summary>
        /// Entering a page canvas outlines that page's thumbnail in red. Leaving it resets every
        /// thumbnail to black.
        /// </summary>
        public void Canvas_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Canvas canvas = sender as System.Windows.Controls.Canvas;
            this.SetThumbnailTarget(canvas);
        }

        public void Canvas_MouseLeave(object sender, MouseEventArgs e)
        {
            this.SetThumbnailTarget(null);
        }

        /// <summary>
        /// Returns the 1-based number of the page whose first child is the given canvas. Throws
        /// NotSupportedException when there is no document or no page's first child is that canvas.
        /// </summary>
        public int GetCanvasPageNumber(System.Windows.Controls.Canvas canvas)
        {
            if (DocumentViewer != null && DocumentViewer.Document != null)
            {
                FixedDocument fd = DocumentViewer.Document as FixedDocument;
                for (int i = 0; i < fd.Pages.Count; i++)
                {
                    FixedPage fp = fd.Pages[i].Child;
                    Canvas _canvas = fp.Children[0] as Canvas;
                    if (_canvas == canvas)
                    {
                        return i + 1;
                    }
                }
            }

            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Walks an element tree depth-first and appends every Text it finds to textList,
        /// descending into the Elements of Column and Carrier. The checks match exact types only,
        /// so subclasses and any other objects are skipped without being searched.
        /// </summary>
        public static void GetTexts(object obj, ref List<Text> textList)
        {
            if (obj.GetType() == typeof(PreviewDialog.Text))
            {
                PreviewDialog.Text text = obj as PreviewDialog.Text;
                textList.Add(text);
            }
            else if (obj.GetType() == typeof(PreviewDialog.Column))
            {
                PreviewDialog.Column column = obj as PreviewDialog.Column;
                for (int i = 0; i < column.Elements.Count; i++)
                {
                    PreviewDialog.GetTexts(column.Elements[i], ref textList);
                }
            }
            else if (obj.GetType() == typeof(PreviewDialog.Carrier))
            {
                PreviewDialog.Carrier carrier = obj as PreviewDialog.Carrier;
                for (int i = 0; i < carrier.Elements.Count; i++)
                {
                    PreviewDialog.GetTexts(carrier.Elements[i], ref textList);
                }
            }
        }
        
        /// <summary>
        /// Gives the matching thumbnail a red border and every other one black; a null canvas turns
        /// them all black. The canvas's page number is looked up again for each item and compared
        /// with the border's Tag, which holds the page number.
        /// </summary>
        public void SetThumbnailTarget(System.Windows.Controls.Canvas canvas)
        {
            if (ThumbnailListBox != null)
            {
                for (int i = 0; i < ThumbnailListBox.Items.Count; i++)
                {
                    StackPanel sp = ThumbnailListBox.Items[i] as StackPanel;
                    Border border = sp.Children[sp.Children.Count - 1] as Border;
                    if (canvas != null &&
                        int.Parse(border.Tag.ToString()) == this.GetCanvasPageNumber(canvas))
                    {
                        border.BorderBrush = System.Windows.Media.Brushes.Red;
                    }
                    else
                    {
                        border.BorderBrush = System.Windows.Media.Brushes.Black;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the 0-based list selection to the viewer's 1-based page numbering.
        /// </summary>
        public void ThumbnailListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            System.Windows.Controls.ListBox listBox = sender as System.Windows.Controls.ListBox;
            this.DocumentViewer.GoToPage(listBox.SelectedIndex + 1);
        }

        private void DocumentViewerVerticalOffsetChanged()
        {
            double extentHeight = this.DocumentViewer.ExtentHeight;
        }

        /// <summary>
        /// Builds the document with a window that is never shown. Passing getDocument as true skips
        /// the wait cursor and BaseInitialize. The loading dialog is closed afterwards unless the
        /// caller asked to skip it.
        /// </summary>
        public static FixedDocument GetFixedDocument(List<Form> forms, bool SKV, bool IsFörtryckt, bool skipLoadingDlg = false)
        {
            PreviewDialog previewDialog = new PreviewDialog();
            FixedDocument fixedDocument = previewDialog.Initialize(forms, true, SKV, IsFörtryckt, skipLoadingDlg);
            if (!skipLoadingDlg)
            {
                LoadingDlg.ForceClose();
            }
            return fixedDocument;
        }

        /// <summary>
        /// Same as the forms overload, but builds the document from a page list and multNo through
        /// the matching Initialize overload.
        /// </summary>
        public static FixedDocument GetFixedDocument(List<CoreFormModel.Page> pages, long multNo, bool SKV, bool IsFörtryckt, bool skipLoadingDlg = false)
        {
            PreviewDialog previewDialog = new PreviewDialog();
            FixedDocument fixedDocument = previewDialog.Initialize(pages, multNo, true, SKV, IsFörtryckt, skipLoadingDlg);
            if (!skipLoadingDlg)
            {
                LoadingDlg.ForceClose();
            }
            return fixedDocument;
        }

        /// <summary>
        /// Builds the document without SKV or preprinted setup, with the loading dialog enabled,
        /// then shows the window non-modally.
        /// </summary>
        public static void Show(List<Form> forms)
        {
            PreviewDialog previewDialog = new PreviewDialog();
            previewDialog.Initialize(forms, false, false, false, false);
            previewDialog.Show();
        }

        /// <summary>
        /// Returns the finished document and, when getDocument is false, also loads it into this
        /// window with its thumbnails. The steps run in a fixed order: each form is preprocessed
        /// and summed, the pages are rendered and sorted, SKV and preprinted adjustments are
        /// applied, and hidden content is removed. Only after that is the document attached to the
        /// viewer.
        /// </summary>
        private FixedDocument Initialize(List<Form> forms, bool getDocument, bool SKV, bool IsFörtryckt, bool skipLoadingDlg)
        {
            if (getDocument == false)
            {
                System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Wait);
            }
            for (int i = 0; i < forms.Count; i++)
            {
                // For each form, a template worksheet is created from the form's first page number
                // and MultNo, then preprocessed and summed before any page is rendered.
                WinSkattFormWorksheet wsForm = (WinSkattFormWorksheet)WinSkattMain.Instance.CreateTemplateForm(forms[i].GetFirstPageNo(), forms[i].MultNo);
                wsForm.FarPreProcessForm();
                wsForm.SumAll();
            }

            if (skipLoadingDlg == false)
            {
                LoadingDlg.Open(forms.Count);
            }

            var printArgs = WinSkattMain.CPrintSettingsManager.GetTeckenSnittVariables();
            var footNoteArgs = WinSkattMain.CPrintSettingsManager.GetFootNoteVariables();

            // The logo path is passed on only when the footnote settings' foljebrev flag is set.
            // Otherwise an empty path is used.
            string path = footNoteArgs.logoPath;
            if (footNoteArgs.foljebrev == false)
            {
                path = "";
            }
            // Either the SKV or the preprinted option makes the print engine render in
            // external-print mode.
            bool externalPrint = false;
            if (SKV || IsFörtryckt)
            {
                externalPrint = true;
            }

            FixedDocument fixedDocument = CorePrintEngine.WPFContent.CreateDocumentWithPages(
                WinSkattMain.Instance.FormModel, WinSkattMain.Instance.MainWindow,
                forms, WinSkattMain.CPrintSettingsManager.GetColorFormat(), false, skipLoadingDlg, externalPrint,
                printArgs.isFetStil, printArgs.isKursiv, printArgs.textSize, path);
            fixedDocument = WinSkattMain.Instance.GetSortedFixedDocument(fixedDocument);
            // The loading dialog is closed here only when it was opened above and is still open.
            if ((skipLoadingDlg == false) && LoadingDlg.IsOpen())
            {
                LoadingDlg.ForceClose();
            }

            if (SKV)
            {
                PreviewDialog.SetupAsSKV(fixedDocument);
            }

            if (IsFörtryckt)
            {
                PreviewDialog.SetupAsFörtryckt(fixedDocument);
            }

            // Hidden content is removed after the SKV and preprinted setups, so it is removed from
            // what those setups leave behind.
            PreviewDialog.RemoveHiddenContent(fixedDocument);

            if (getDocument == false)
            {
                BaseInitialize(fixedDocument);
            }

            if (getDocument == false)
            {
                System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);
            }

            return fixedDocument;
        }


    }
}
