/*
 * Builds paged print previews in two stages. Report-specific initializers turn a data source into
 * a flat list of row items in dataList (Text, Column, Carrier, Newline, Pagebreak, Separator) and
 * fill headerDataList with items that repeat on every page. SetupUI then has CreateUI call
 * CreatePageContent over and over; that wraps CreateFixedPage, which wraps CreateVisual.
 * CreateVisual fills one canvas from the shared cursor CurrentRow/CurrentCarrierRow and reports
 * through the ref Continue flag when no rows are left. Once every page exists, SetupStaticElements
 * stamps page numbers and header items on each page, and every level checks the loading dialog's
 * Cancel flag, where cancelling nulls dataList and returns null.
 */
#pragma warning disable 1591

namespace WinSkattDialogs {
    
    
    /// <summary>
    /// PreviewDialog
    /// </summary>
    public partial class PreviewDialog : System.Windows.Window, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
        
        
        public partial class DataInformation
        {
            /// <summary>
            /// Lays out one page. It starts at the shared cursor (CurrentRow into dataList,
            /// CurrentCarrierRow into the current Carrier's Elements) and places items downward
            /// until one would cross the page bottom, a Pagebreak is met or the list ends. The
            /// cursor is left on the first item not placed, so the next call continues there.
            /// Continue is cleared once the last row is reached, and a cancelled load nulls
            /// dataList and returns null.
            /// </summary>
            public System.Windows.Controls.Canvas CreateVisual(ref bool Continue)
            {
                System.Windows.Controls.Canvas canvas = new System.Windows.Controls.Canvas();

                // Page size follows the orientation. CreateFixedDocument makes the same choice, so
                // the canvas matches the paginator's page size.
                if (HorizontalPage) { canvas.Width = HorizontalPageSizeX; canvas.Height = HorizontalPageSizeY; }
                else { canvas.Width = PageSizeX; canvas.Height = PageSizeY; }

                // A non-null background also makes the whole canvas hit-testable, so the
                // MouseEnter/MouseLeave handlers below fire over empty areas and not only over
                // children.
                canvas.Background = System.Windows.Media.Brushes.White;

                // The handlers belong to the owning dialog (instance), so every page canvas
                // reports hovering to that one dialog.
                canvas.MouseLeave += instance.Canvas_MouseLeave;
                canvas.MouseEnter += instance.Canvas_MouseEnter;

                // Tag holds the report name. When printDialogUserData is present, a '¤' follows,
                // then, if the user data is a List<string>, its strings joined with no separator;
                // other user-data types add only the '¤'. Example: report "R" with user data
                // ["ABB", "g1"] gives "R¤ABBg1".
                string tagValue = report;
                if (printDialogUserData != null)
                {
                    tagValue += "¤";
                    
                    if (printDialogUserData is System.Collections.Generic.List<string>) 
                    {
                        var userDataList = printDialogUserData as System.Collections.Generic.List<string>;
                        for (int i = 0; i < userDataList.Count; i++) 
                        {
                            tagValue += userDataList[i];
                        }
                    }
                }

                canvas.Tag = tagValue;

                // yOffset is the top of the next item on this canvas, starting below the top
                // margin and the header band whose height SetupListHeadings set. The same sum is
                // used below as the "still at the top of the page" test, which lets an oversize
                // item be placed anyway instead of producing empty pages for ever.
                double yOffset = PageYOffset + HeaderYOffsetOfElements;

                // A scratch canvas used only for measuring through GetElementSize; it is never
                // returned.
                System.Windows.Controls.Canvas dummyCanvas = new System.Windows.Controls.Canvas();
                // Each pass handles one dataList item. CurrentRow is a field, so progress carries
                // over from one call, and one page, to the next.
                while (CurrentRow < dataList.Count)
                {
                    // Synchronously runs a no-op (setting the main window's Background to itself)
                    // at Background priority. Invoke waits until the dispatcher reaches that
                    // priority, so queued work of higher priority, such as rendering and input, is
                    // processed between items while the layout runs.
                    WinSkattMainClass.WinSkattMain.Instance.MainWindow.Dispatcher.Invoke(
                    System.Windows.Threading.DispatcherPriority.Background,
                    new System.Threading.SendOrPostCallback(
                    delegate { WinSkattMainClass.WinSkattMain.Instance.MainWindow.SetValue(System.Windows.Controls.Control.BackgroundProperty, WinSkattMainClass.WinSkattMain.Instance.MainWindow.Background); }
                    ),
                    null
                 );
                    // Items are told apart by exact runtime type (GetType() ==), not by is, so a
                    // derived type matches none of the specific branches.
                    object data = dataList[CurrentRow];
                    double dh = 0;
                    object element = null;

                    // RestartRows places nothing. It moves the pen back to the top of the content
                    // area of the same page, so the items after it are drawn from the top again on
                    // this page.
                    if (data.GetType() == typeof(RestartRows))
                    {
                        yOffset = PageYOffset + HeaderYOffsetOfElements;
                    }else
                    if (data.GetType() == typeof(Carrier))
                    {
                        // A Carrier is a group of elements kept together on one page when it fits.
                        // The group is measured first, without placing anything.
                        Carrier carrier = data as Carrier;

                        // Lets see if it fits
                        double carrierEndY = yOffset;

                        for (int i = CurrentCarrierRow; i < carrier.Elements.Count; i++)
                        {
                            data = carrier.Elements[i];

                            // Each element is created here only to be measured; the placement loop
                            // below creates it again, and this copy is discarded.
                            element = CreateUIElement(data);
                            dh = GetElementSize(element, dummyCanvas).Height;

                            // A Newline adds its own Height; any other item adds its measured
                            // height. Both also add the fixed gap between elements.
                            if (data.GetType() == typeof(Newline))
                            {
                                Newline line = data as Newline;
                                carrierEndY += ElementToNextElementYOffset + line.Height;
                            }
                            else
                            {
                                carrierEndY += ElementToNextElementYOffset + dh;
                            }

                           

                            // Fill loading string
                            if (data.GetType() == typeof(Column))
                            {
                                Column column = data as Column;
                                if (column.UserData != "" && column.UserData.Contains("SetLoadingText"))
                                {
                                    string[] userInformation = column.UserData.Split('¤');
                                    string loadingText = "";
                                    for (int j = 0; j < userInformation.Length; j++)
                                    {
                                        if (userInformation[j] == "SetLoadingText")
                                        {
                                            loadingText = userInformation[j + 1];
                                            break;
                                        }
                                    }

                                    // If Contains matched only inside a longer segment, no segment
                                    // equals the marker and the text is set to empty.
                                    CoreSharedResources.Dialogs.LoadingDlg.SetText(loadingText);
                                }
                            }
                            else if (data.GetType() == typeof(Text))
                            {
                                Text text = data as Text;
                                if (text.UserData != "" && text.UserData.Contains("SetLoadingText"))
                                {
                                    string[] userInformation = text.UserData.Split('¤');
                                    string loadingText = "";
                                    for (int j = 0; j < userInformation.Length; j++)
                                    {
                                        if (userInformation[j] == "SetLoadingText")
                                        {
                                            loadingText = userInformation[j + 1];
                                            break;
                                        }
                                    }

                                    CoreSharedResources.Dialogs.LoadingDlg.SetText(loadingText);
                                }
                            }
                        }

                        // Does not fit
                        if (HorizontalPage)
                        {
                            // Landscape fit test. If what remains of the group is shorter than the
                            // usable height (page height minus both margins and the header band),
                            // the group is kept whole, so the page ends here when
                            // IsElementOutsidePage says its end falls outside. Otherwise the group
                            // can never fit on one page and is split, but a group not yet started
                            // (CurrentCarrierRow 0) that sits below other content first moves to a
                            // new page. Example: usable height 700 and a group 300 tall at yOffset
                            // 600 end at 900; if that is past the bottom, the group starts on the
                            // next page.
                            if (!(carrierEndY - yOffset >= HorizontalPageSizeY - (HorizontalPageYOffset * 2) - HeaderYOffsetOfElements))
                            {
                                if (IsElementOutsidePage(carrierEndY, 0))
                                {
                                    return canvas;
                                }
                            }
                            else
                            {
                                if (CurrentCarrierRow == 0)
                                {
                                    if (yOffset != PageYOffset + HeaderYOffsetOfElements)
                                    {
                                        return canvas;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The same decision for portrait pages, using the portrait size and
                            // margin.
                            if (!(carrierEndY - yOffset >= PageSizeY - (PageYOffset * 2) - HeaderYOffsetOfElements))
                            {
                                if (IsElementOutsidePage(carrierEndY, 0))
                                {
                                    return canvas;
                                }
                            }
                            else
                            {
                                if (CurrentCarrierRow == 0)
                                {
                                    if (yOffset != PageYOffset + HeaderYOffsetOfElements)
                                    {
                                        return canvas;
                                    }
                                }
                            }
                        }

                        
                        // Progress is reported per dataList row, so a Carrier counts as one step
                        // however many elements it holds.
                        CoreSharedResources.Dialogs.LoadingDlg.SetCurrentElement(CurrentRow);

                        // Cancel is checked after measuring. Nulling dataList ends the layout, and
                        // every caller checks Cancel again and returns null.
                        if (CoreSharedResources.Dialogs.LoadingDlg.Cancel) { dataList = null; return null; }

                        // The placement loop resumes at CurrentCarrierRow, so a group split across
                        // pages continues where the previous page stopped.
                        while (CurrentCarrierRow < carrier.Elements.Count)
                        {
                            data = carrier.Elements[CurrentCarrierRow];

                            element = CreateUIElement(data);
                            System.Windows.Size size = GetElementSize(element, dummyCanvas);
                            dh = size.Height;

                            // An element that would cross the bottom ends the page, unless the pen
                            // is still at the top of the content area, where it is placed anyway
                            // so that an oversize element cannot leave every page empty.
                            // CurrentCarrierRow is not advanced, so the next page starts with this
                            // element.
                            if (element != null && yOffset != PageYOffset + HeaderYOffsetOfElements && IsElementOutsidePage(yOffset, dh))
                            {
                                return canvas;
                            }

                            // Continue becomes false while the last element of the last dataList
                            // row is being laid out. The caller then stops asking for pages after this one.
                            if (CurrentRow == dataList.Count - 1 && CurrentCarrierRow == carrier.Elements.Count - 1)
                            {
                                // The flag is cleared before the element is placed, so a return
                                // below still hands Continue = false to the caller.
                                Continue = false;
                            }

                            // CanvasElement
                            if (element != null)
                            {
                                // Visual elements are placed at yOffset and move the pen down by
                                // their measured height plus the gap. Items with no visual
                                // (CreateUIElement gave null) fall to the type checks below.
                                AddElementToCanvas(element, canvas, yOffset);
                                yOffset += ElementToNextElementYOffset + dh;
                            }
                            
                            // Newline
                            else if (data.GetType() == typeof(Newline))
                            {
                                Newline line = data as Newline;
                                yOffset += ElementToNextElementYOffset + line.Height;
                            }
                            // Pagebreak
                            else if (data.GetType() == typeof(Pagebreak))
                            {
                                // A Pagebreak inside a Carrier ends the page and moves CurrentRow
                                // to the next dataList item with CurrentCarrierRow reset to 0. Any
                                // elements after it in the same carrier are not placed.
                                CurrentRow++;
                                if (CurrentRow >= dataList.Count)
                                {
                                    Continue = false;
                                }
                                CurrentCarrierRow = 0;
                                return canvas;
                            }

                            // An element that reaches the page bottom has already been placed on
                            // this page, so CurrentCarrierRow is advanced before the page ends.
                            CurrentCarrierRow++;
                            // The element is already on the page, so the cursor moves past it
                            // before the page ends. The next page then starts with the following
                            // element.
                            if (IsElementOutsidePage(yOffset, 0))
                            {
                                return canvas;
                            }
                        }
                        // The whole carrier is placed, so the element cursor is reset before
                        // CurrentRow advances at the bottom of the outer loop.
                        CurrentCarrierRow = 0;
                    }
                    else
                    {
                        // Any other item (Text, Column, ImageObject, Separator, Newline, Pagebreak
                        // and so on) is handled as one unit.
                        element = CreateUIElement(data);
                        double height = GetElementSize(element, dummyCanvas).Height;

                        // Items flagged IgnoreHeightOnCalculations, such as the sum lines from
                        // SetIsSum and the header box lines, are drawn without moving the pen and
                        // never cause a page to end.
                        bool ignoreHeightOnCalculations = false;
                        if (data.GetType() == typeof(Text))
                        {
                            ignoreHeightOnCalculations = (data as Text).IgnoreHeightOnCalculations;
                        }
                        else if (data.GetType() == typeof(ImageObject))
                        {
                            ignoreHeightOnCalculations = (data as ImageObject).IgnoreHeightOnCalculations;
                        }
                        else if (data.GetType() == typeof(Column))
                        {
                            ignoreHeightOnCalculations = (data as Column).IgnoreHeightOnCalculations;
                        }
                        else if (data.GetType() == typeof(Separator))
                        {
                            ignoreHeightOnCalculations = (data as Separator).IgnoreHeightOnCalculations;
                        }

                        if (!ignoreHeightOnCalculations)
                        {
                            // The same rule as for carrier elements: an item that is too tall ends
                            // the page, unless the pen is at the top of the content area.
                            if (IsElementOutsidePage(yOffset, height) && yOffset != PageYOffset + HeaderYOffsetOfElements)
                            {
                                return canvas;
                            }
                        }

                        
                        // Progress and the loading text are updated only once the item is known to
                        // go on this page.
                        CoreSharedResources.Dialogs.LoadingDlg.SetCurrentElement(CurrentRow);

                        // Fill loading string
                        if (data.GetType() == typeof(Column))
                        {
                            Column column = data as Column;
                            if (column.UserData != "" && column.UserData.Contains("SetLoadingText"))
                            {
                                string[] userInformation = column.UserData.Split('¤');
                                string loadingText = "";
                                for (int j = 0; j < userInformation.Length; j++)
                                {
                                    if (userInformation[j] == "SetLoadingText")
                                    {
                                        loadingText = userInformation[j + 1];
                                        break;
                                    }
                                }
                                CoreSharedResources.Dialogs.LoadingDlg.SetText(loadingText);
                            }
                        }
                        else if (data.GetType() == typeof(Text))
                        {
                            Text text = data as Text;
                            if (text.UserData != "" && text.UserData.Contains("SetLoadingText"))
                            {
                                string[] userInformation = text.UserData.Split('¤');
                                string loadingText = "";
                                for (int j = 0; j < userInformation.Length; j++)
                                {
                                    if (userInformation[j] == "SetLoadingText")
                                    {
                                        loadingText = userInformation[j + 1];
                                        break;
                                    }
                                }
                                CoreSharedResources.Dialogs.LoadingDlg.SetText(loadingText);
                            }
                        }
                        // Cancel is checked before the item is placed, so a cancelled load adds
                        // nothing more.
                        if (CoreSharedResources.Dialogs.LoadingDlg.Cancel) { dataList = null; return null; }


                        // Once the loop gets here the last item goes on this page, so Continue can
                        // be cleared before it is placed; a final Pagebreak also leaves it false.
                        if (CurrentRow == dataList.Count - 1)
                        {
                            Continue = false;
                        }

                        // CanvasElement
                        if (element != null)
                        {
                            AddElementToCanvas(element, canvas, yOffset);
                            if (!ignoreHeightOnCalculations)
                            {
                                yOffset += ElementToNextElementYOffset + height;
                            }
                        }
                        // Newline
                        else if (data.GetType() == typeof(Newline))
                        {
                            Newline line = data as Newline;
                            if (!ignoreHeightOnCalculations)
                            {
                                yOffset += ElementToNextElementYOffset + line.Height;
                            }
                        }
                        // Pagebreak
                        else if (data.GetType() == typeof(Pagebreak))
                        {
                            // A top-level Pagebreak moves past itself and ends the page. If it was
                            // the last item, no further page is requested.
                            CurrentRow++;
                            if (CurrentRow >= dataList.Count)
                            {
                                Continue = false;
                            }
                            return canvas;
                        }
                    }

                    // This is reached only when the item was handled on this page. Every early
                    // return above leaves CurrentRow on the item that was not placed.
                    CurrentRow++;
                }

                // With an empty list the loop never runs and Continue would stay true. Clearing it
                // makes CreateUI stop after this one blank page.
                if (dataList.Count == 0)
                {
                    Continue = false;
                }

                return canvas;
            }

            /// <summary>
            /// Wraps one CreateVisual canvas in a FixedPage of the same size. A canvas with no
            /// children while data exists, such as one that met only a Pagebreak or a Newline, is
            /// dropped by returning null so that CreateUI adds no blank page. Static items are
            /// added only later, so the child count here reflects the rows alone.
            /// </summary>
            System.Windows.Documents.FixedPage CreateFixedPage(ref bool Continue)
            {
                System.Windows.Documents.FixedPage fixedpage = new System.Windows.Documents.FixedPage();
                
                System.Windows.Controls.Canvas canvas = CreateVisual(ref Continue);
                // CreateVisual returns null when cancelled, so this check must come before the
                // canvas is used.
                if (CoreSharedResources.Dialogs.LoadingDlg.Cancel) { dataList = null; return null; }

                
                // The canvas sits at the page origin and has the full page size, so its
                // coordinates are page coordinates.
                System.Windows.Documents.FixedPage.SetLeft(canvas, 0);
                System.Windows.Documents.FixedPage.SetTop(canvas, 0);

                fixedpage.Width = canvas.Width;
                fixedpage.Height = canvas.Height;

                fixedpage.Cursor = System.Windows.Input.Cursors.Arrow;

                if (canvas.Children.Count == 0 && dataList.Count != 0)
                {
                    canvas = null;
                    return null;
                }

                // This makes the canvas the FixedPage's first child, which is where
                // SetupStaticElements later looks for it.
                fixedpage.Children.Add(canvas);
                canvas = null;
                return fixedpage;
            }

            /// <summary>
            /// Wraps a FixedPage in a PageContent, the form FixedDocument.Pages accepts. A page
            /// that was dropped or cancelled is passed on as null.
            /// </summary>
            System.Windows.Documents.PageContent CreatePageContent(ref bool Continue)
            {
                System.Windows.Documents.PageContent pageContent = new System.Windows.Documents.PageContent();
                System.Windows.Documents.FixedPage fixedPage = CreateFixedPage(ref Continue);
                if (CoreSharedResources.Dialogs.LoadingDlg.Cancel) { dataList = null; return null; }

                if (fixedPage == null)
                {
                    fixedPage = null;
                    return null; 
                }
                (pageContent as System.Windows.Markup.IAddChild).AddChild(fixedPage);
                fixedPage = null;
                return pageContent;
            }

            /// <summary>
            /// Creates an empty document whose paginator page size matches the orientation used for
            /// the canvases in CreateVisual.
            /// </summary>
            System.Windows.Documents.FixedDocument CreateFixedDocument()
            {
                System.Windows.Documents.FixedDocument myFixedDoc
                    = new System.Windows.Documents.FixedDocument();

                if (HorizontalPage)
                {
                    myFixedDoc.DocumentPaginator.PageSize =
                    new System.Windows.Size(HorizontalPageSizeX, HorizontalPageSizeY);
                }
                else
                {
                    myFixedDoc.DocumentPaginator.PageSize =
                    new System.Windows.Size(PageSizeX, PageSizeY);
                }

                return myFixedDoc;
            }

            /// <summary>
            /// Drives the pagination. Pages are collected in order, added to the document, and only
            /// then stamped with page numbers and header items, because the total page count is
            /// known only at that point. Returns null when the load is cancelled.
            /// </summary>
            System.Windows.Documents.FixedDocument CreateUI()
            {
                System.Windows.Documents.FixedDocument myFixedDoc = CreateFixedDocument();
                System.Collections.Generic.List<System.Windows.Documents.PageContent> pageList = new System.Collections.Generic.List<System.Windows.Documents.PageContent>();
                // Pages are requested until CreateVisual reports that the last row is done. A null
                // page is skipped and, unless it was the last, the loop asks again with Continue reset to true.
                while (true)
                {
                    // Continue is reset for every call because CreateVisual only ever clears it.
                    bool Continue = true;
                    System.Windows.Documents.PageContent pageContent = CreatePageContent(ref Continue);
                    if (CoreSharedResources.Dialogs.LoadingDlg.Cancel) { dataList = null; return null; }

                    // A null page here is an empty page, since cancellation was handled just
                    // above. It is skipped, but its Continue flag still decides whether the loop
                    // stops.
                    if (pageContent == null)
                    {
                        pageContent = null;
                        if (!Continue)
                        {
                            break;
                        }
                        continue; 
                    }
                    pageList.Add(pageContent);

                    if (!Continue)
                    {
                        break;
                    }
                }

                // Now add the pages in the right order
                for (int i = 0; i < pageList.Count; i++)
                {
                    myFixedDoc.Pages.Add(pageList[i]);
                }
                pageList.Clear();

                // This must run after every page is added, because the page numbers show the total
                // count.
                SetupStaticElements(myFixedDoc);

                return myFixedDoc;
            }

            /// <summary>
            /// Adds the items that do not follow the row flow to every page: the page number built
            /// from pageNumberInfo as "n(total)", so page 2 of 5 reads "2(5)", and each
            /// headerDataList item. All are placed through AddElementToCanvas with a yOffset of 0
            /// instead of a flow position.
            /// </summary>
            public void SetupStaticElements(System.Windows.Documents.FixedDocument fixedDocument)
            {
                for (int i = 0; i < fixedDocument.Pages.Count; i++)
                {
                    System.Windows.Documents.FixedPage fixedpage = fixedDocument.Pages[i].Child;
                    // The page canvas is the first child that CreateFixedPage added.
                    System.Windows.Controls.Canvas canvas = fixedpage.Children[0] as System.Windows.Controls.Canvas;

                    if (usePageNumber)
                    {
                        // A new TextBlock is made for each page from the shared pageNumberInfo;
                        // the cast expects CreateUIElement to build a TextBlock for it.
                        var p = CreateUIElement(pageNumberInfo) as System.Windows.Controls.TextBlock;
                        p.Text = ((i + 1).ToString() + "(" + fixedDocument.Pages.Count + ")");
                        AddElementToCanvas(p, canvas, 0);
                    }

                    if (useHeader)
                    {
                        for (int j = 0; j < headerDataList.Count; j++)
                        {
                            // Header items are created again for every page, because a WPF element
                            // can have only one parent.
                            var t = CreateUIElement(headerDataList[j]);
                            AddElementToCanvas(t, canvas, 0);
                        }
                    }
                }
            }

            /// <summary>
            /// Opens the loading dialog with dataList.Count steps, the unit CreateVisual reports
            /// through SetCurrentElement, and builds the document into the fixedDocument field. On
            /// any exception, dataList is dropped, a message is shown only for
            /// OutOfMemoryException, and the dialog is force-closed. When the build succeeds, the
            /// dialog is not closed here.
            /// </summary>
            private void SetupUI()
            {
                CoreSharedResources.Dialogs.LoadingDlg.Open(dataList.Count);

                try
                {
                    // When the load is cancelled, CreateUI returns null, so fixedDocument becomes
                    // null.
                    fixedDocument = CreateUI();
                }
                catch (System.Exception ex) 
                {
                    dataList = null;
                    // An exact type match, so only OutOfMemoryException itself gets the message;
                    // every exception still closes the dialog.
                    if (ex.GetType() == typeof(System.OutOfMemoryException))
                    {
                        CoreSharedResources.Dialogs.QuickMessage.Show("Minnet på datorn är slut! Rapporten kommer att avbrytas.");
                    }
                    CoreSharedResources.Dialogs.LoadingDlg.ForceClose();
                }

                
            }

            /// <summary>
            /// Appends a plain text row to dataList and returns it, so the caller can set its
            /// position, font and other settings.
            /// </summary>
            Text AddRow(string text)
            {
                Text t = new Text();
                t.Content = text;
                dataList.Add(t);
                return t;
            }

            /// <summary>
            /// A Column row whose cells are masked by the header column.
            /// </summary>
            Column AddRow(string text, params string[] columnTexts)
            {
                return AddRow(text, false, columnTexts);
            }

            /// <summary>
            /// A row with no leading text that skips masking by the header column.
            /// </summary>
            Column AddDefaultRow(params string[] columnTexts)
            {
                return AddRow("", true, columnTexts);
            }

            /// <summary>
            /// The overloads end in the four-argument AddRow; with no carrier, the row goes to
            /// dataList.
            /// </summary>
            Column AddRow(string text, bool ignoreHeaderColumn, params string[] columnTexts)
            {
                return AddRow(text, ignoreHeaderColumn, null, columnTexts);
            }

            /// <summary>
            /// Builds a Column with one Text per columnText, in order, then the text, if not empty,
            /// as an extra last cell. Unless ignoreHeaderColumn is set, a cell whose header Text at
            /// the same index is empty has its content cleared, so a column without a heading
            /// prints blank. Example: headings [Datum, "", Belopp] with cells [a, b, c] give [a,
            /// "", c]. Masking needs headerColumn set and at least as many cells as header entries.
            /// The row goes into carrier when one is given, otherwise into dataList.
            /// </summary>
            Column AddRow(string text, bool ignoreHeaderColumn, Carrier carrier, params string[] columnTexts)
            {
                Text t = null;
                Column c = new Column();
                if (columnTexts != null)
                {
                    foreach (string s in columnTexts)
                    {
                        t = new Text();
                        t.Content = s;
                        c.Elements.Add(t);
                    }
                }

                if (text != "")
                {
                    t = new Text();
                    t.Content = text;
                    c.Elements.Add(t);
                }


                if (!ignoreHeaderColumn)
                {
                    for (int i = 0; i < headerColumn.Elements.Count; i++)
                    {
                        if (headerColumn.Elements[i].GetType() == typeof(Text))
                        {
                            Text headerText = headerColumn.Elements[i] as Text;
                            if (headerText.Content == "")
                            {
                                if (c.Elements[i].GetType() == typeof(Text))
                                {
                                    Text element = c.Elements[i] as Text;
                                    element.Content = "";
                                }
                            }
                        }
                    }
                }

                if (carrier != null)
                {
                    carrier.Elements.Add(c);
                }
                else
                {
                    dataList.Add(c);
                }

                return c;
            }

            /// <summary>
            /// The same as the four-argument AddRow, but the cell texts come as a
            /// List&lt;string&gt;.
            /// </summary>
            Column AddRowBoslutVer(string text, bool ignoreHeaderColumn, Carrier carrier, System.Collections.Generic.List<string> columnTexts)
            {
                Text t = null;
                Column c = new Column();
                if (columnTexts != null)
                {
                    foreach (string s in columnTexts)
                    {
                        t = new Text();
                        t.Content = s;
                        c.Elements.Add(t);
                    }
                }

                if (text != "")
                {
                    t = new Text();
                    t.Content = text;
                    c.Elements.Add(t);
                }


                if (!ignoreHeaderColumn)
                {
                    for (int i = 0; i < headerColumn.Elements.Count; i++)
                    {
                        if (headerColumn.Elements[i].GetType() == typeof(Text))
                        {
                            Text headerText = headerColumn.Elements[i] as Text;
                            if (headerText.Content == "")
                            {
                                if (c.Elements[i].GetType() == typeof(Text))
                                {
                                    Text element = c.Elements[i] as Text;
                                    element.Content = "";
                                }
                            }
                        }
                    }
                }

                if (carrier != null)
                {
                    carrier.Elements.Add(c);
                }
                else
                {
                    dataList.Add(c);
                }

                return c;
            }

            /// <summary>
            /// Marks a row as a sum. For each Text cell whose content parses with double.TryParse
            /// (current culture), a thin gray Separator with that cell's PosX and Width is inserted
            /// just before the last item of the target list. A Newline(3) is inserted there after
            /// them. Called right after the column is added, this puts the lines and the gap above
            /// the column. Example: cells ["Summa", "350"] give one line over the "350" cell.
            /// </summary>
            void SetIsSum(Column column, Carrier carrier = null)
            {
                for (int j = 0; j < column.Elements.Count; j++)
                {
                    object elementObject = column.Elements[j];
                    if (elementObject.GetType() == typeof(Text))
                    {
                        Text textObject = elementObject as Text;

                        double t = 0;
                        if (textObject.Content != "" && double.TryParse(textObject.Content, out t))
                        {
                            Separator separator = new Separator();
                            // The line does not move the pen, so it is drawn at the pen's
                            // position; the Newline that follows supplies the gap before the sum
                            // row.
                            separator.IgnoreHeightOnCalculations = true;
                            separator.PosX = textObject.PosX;
                            separator.Width = textObject.Width;
                            separator.Height = 0.5;
                            separator.Background = System.Windows.Media.Brushes.Gray;
                            if (carrier != null)
                            {
                                carrier.Elements.Insert(carrier.Elements.Count - 1, separator);
                            }
                            else
                            {
                                dataList.Insert(dataList.Count - 1, separator);
                            }
                        }
                    }
                }

                if (carrier != null)
                {
                    carrier.Elements.Insert(carrier.Elements.Count - 1, new Newline(3));
                }
                else
                {
                    dataList.Insert(dataList.Count - 1, new Newline(3));
                }
            }

            /// <summary>
            /// Walks one header item and, through Column and Carrier, its children. It tracks the
            /// smallest and largest ForceSetPosY of Text and Separator items, skipping any whose
            /// UserData contains IgnoreForHeaderStyle, and keeps the item with the largest value.
            /// Items without ForceSetPosY and other types are ignored. Because only a strictly
            /// greater value replaces the maximum, the first of several equal items is kept.
            /// </summary>
            void SetupHeaderStyle_Recursive(object obj, ref double maximumY, ref double minimumY, ref object maximumYElement)
            {
                if (obj.GetType() == typeof(Text))
                {
                    Text text = obj as Text;
                    if (text.UserData.Contains("IgnoreForHeaderStyle")) { return; }
                    if(text.ForceSetPosY.HasValue) if(text.ForceSetPosY.Value > maximumY) { maximumY = text.ForceSetPosY.Value; maximumYElement = text; };
                    if(text.ForceSetPosY.HasValue) if(text.ForceSetPosY.Value < minimumY) { minimumY = text.ForceSetPosY.Value; }
                }
                else if (obj.GetType() == typeof(Separator))
                {
                    Separator separator = obj as Separator;
                    if (separator.UserData.Contains("IgnoreForHeaderStyle")) { return; }
                    if (separator.ForceSetPosY.HasValue) if (separator.ForceSetPosY.Value > maximumY) { maximumY = separator.ForceSetPosY.Value; maximumYElement = separator; };
                    if (separator.ForceSetPosY.HasValue) if (separator.ForceSetPosY.Value < minimumY) { minimumY = separator.ForceSetPosY.Value; }
                }
                else if (obj.GetType() == typeof(Column))
                {
                    Column column = obj as Column;
                    for (int i = 0; i < column.Elements.Count; i++)
                    {
                        SetupHeaderStyle_Recursive(column.Elements[i], ref maximumY, ref minimumY, ref maximumYElement);
                    }
                }
                else if (obj.GetType() == typeof(Carrier))
                {
                    Carrier column = obj as Carrier;
                    for (int i = 0; i < column.Elements.Count; i++)
                    {
                        SetupHeaderStyle_Recursive(column.Elements[i], ref maximumY, ref minimumY, ref maximumYElement);
                    }
                }
            }

            void SetupHeaderStyle()
            {
                double xSize = 5;
                double textYOffsetUp = 3;

                double maximumY = double.MinValue;
                double minimumY = double.MaxValue;

                object maximumYElement = null;

                for (int i = 0; i < headerDataList.Count; i++)
                {
                    object obj = headerDataList[i];
                    SetupHeaderStyle_Recursive(obj, ref maximumY, ref minimumY, ref maximumYElement);   
                }


                Separator sep1 = new Separator();
                sep1.IgnoreHeightOnCalculations = true;
                // Widens whatever default Width and PosX a new Separator has by xSize (5) on each
                // side.
                sep1.Width += (xSize * 2);
                sep1.PosX -= xSize;
                sep1.Height = 0.5;

                sep1.Background = System.Windows.Media.Brushes.Gray;
                sep1.ForceSetPosY = minimumY - textYOffsetUp;
                headerDataList.Add(sep1);

                System.Windows.Controls.Canvas dummyCanvas = new System.Windows.Controls.Canvas();
                // Measures the lowest item so that the bottom line clears its full height and not
                // just its top.
                double bottomHeight = GetElementSize(CreateUIElement(maximumYElement), dummyCanvas,true).Height;


                Separator sep2 = new Separator();
                sep2.IgnoreHeightOnCalculations = true;
                sep2.Width += (xSize * 2);
                sep2.PosX -= xSize;
                sep2.Height = 0.5;

                sep2.Background = System.Windows.Media.Brushes.Gray;
                // Example: items at ForceSetPosY 40 and 65, with the lowest 20 high, put the top
                // line at 37 and the bottom line at 65 + 20 + 3 = 88.
                sep2.ForceSetPosY = maximumY + bottomHeight + textYOffsetUp;
                headerDataList.Add(sep2);

                Separator sep3Left = new Separator();
                sep3Left.IgnoreHeightOnCalculations = true;
                sep3Left.Width = 0.5;
                sep3Left.PosX = sep1.PosX;
                // The vertical lines run from the top line down through the bottom line's
                // thickness: 88 - 37 + 0.5 = 51.5 in the example.
                sep3Left.Height = ((sep2.ForceSetPosY - sep1.ForceSetPosY).Value + sep2.Height);
                sep3Left.Background = System.Windows.Media.Brushes.Gray;
                sep3Left.ForceSetPosY = sep1.ForceSetPosY;
                headerDataList.Add(sep3Left);

                Separator sep3Right = new Separator();
                sep3Right.IgnoreHeightOnCalculations = true;
                sep3Right.Width = 0.5;
                // The right line starts at the right end of the top line minus the line thickness
                // (sep2.Height, 0.5), so it lies inside the box's width.
                sep3Right.PosX = sep1.PosX + sep1.Width - sep2.Height;
                sep3Right.Height = ((sep2.ForceSetPosY - sep1.ForceSetPosY).Value + sep2.Height);
                sep3Right.Background = System.Windows.Media.Brushes.Gray;
                sep3Right.ForceSetPosY = sep1.ForceSetPosY;
                headerDataList.Add(sep3Right);
            }

            /// <summary>
            /// Adds an empty Carrier to dataList. Rows and newlines added to it through the carrier
            /// overloads are kept together on one page when they fit.
            /// </summary>
            Carrier AddCarrier()
            {
                Carrier carrier = new Carrier();
                dataList.Add(carrier);
                return carrier;
            }
            
            Separator AddSeparator()
            {
                Separator separator = new Separator();
                dataList.Add(separator);
                return separator;
            }

            /// <summary>
            /// A vertical gap of the given height; CreateVisual adds ElementToNextElementYOffset to
            /// it.
            /// </summary>
            Newline AddNewline(double height)
            {
                return AddNewline(height, null);
            }

            Newline AddNewline(double height, Carrier carrier)
            {
                Newline newline = new Newline(height);
                if (carrier != null)
                {
                    carrier.Elements.Add(newline);
                }
                else
                {
                    dataList.Add(newline);
                }
                return newline;
            }

            /// <summary>
            /// Makes the items after it start on a new page.
            /// </summary>
            Pagebreak AddPagebreak()
            {
                Pagebreak pagebreak = new Pagebreak();
                dataList.Add(pagebreak);
                return pagebreak;
            }

            /// <summary>
            /// Builds the rows of the report named in report and lays them out into fixedDocument.
            /// The "LISTA" report prints the list handed over in printDialogUserData (a
            /// CorePrintEngine.Report), "Specifikation" and "SpecifikationLiggande" the
            /// transactions of the specification dialog, "K4"/"K4Total" the K4 table, "Innehav" the
            /// portfolio's holdings, "Aktielista" the share list file, the tax calculation
            /// reports the figures of the calculation's tab and "UTD"/"UTD2" the dividend
            /// calculation of the form showing it. A report with no rows leaves
            /// fixedDocument null, so nothing is shown.
            /// </summary>
            private void Initialize()
            {
                // Exactly one initializer runs, chosen in this order; IsSkatteberakingReport is
                // asked only after the named reports fail to match.
                if (report == Report.LISTA)
                {
                    InitializeLista(printDialogUserData as CorePrintEngine.Report);
                }
                else if (report == Report.SPECIFIKATION || report == Report.SPECIFIKATIONLIGGANDE)
                {
                    // If the user data is not a List<string>, the cast gives null, which
                    // InitializeSpecifikation treats as no name and no GUID.
                    InitializeSpecifikation(printDialogUserData as System.Collections.Generic.List<string>);
                }
                else if (report == Report.K4 || report == Report.K4TOTAL)
                {
                    InitializeK4();
                }
                else if (report == Report.INNEHAV)
                {
                    InitializeInnehav();
                }
                else if (report == Report.AKTIELISTA)
                {
                    // Aktielista.GetAktieLista reads Resources/Textfiles/Aktie12.txt.
                    InitializeTable("Aktielista", Aktielista.GetAktieLista());
                }
                else if (IsSkatteberakingReport())
                {
                    InitializeSkatteberakning();
                }
                else if (report == Report.UTD || report == Report.UTD2)
                {
                    InitializeUtd();
                }

                // A report whose source is missing adds no rows, so SetupUI is skipped and the
                // loading dialog is never opened.
                if (dataList.Count == 0)
                {
                    return;
                }

                SetupUI();
            }

            /// <summary>
            /// The column headings stand at the top of every page; each entry of UserData is one
            /// row whose '¤'-separated values go into the columns in order. Every column starts
            /// where the one before it ends, Bredd wide.
            /// </summary>
            private void InitializeLista(CorePrintEngine.Report list)
            {
                // Without columns, no headings are set, headerColumn is left as it was, and no
                // rows are added.
                if (list == null || list.Columns == null)
                {
                    return;
                }

                string[] headings = new string[list.Columns.Count];
                double[] widths = new double[list.Columns.Count];
                for (int i = 0; i < list.Columns.Count; i++)
                {
                    headings[i] = list.Columns[i].Rubrik;
                    widths[i] = list.Columns[i].Bredd;
                }
                // The headings sit at the top margin, so the rows start 20 below them.
                SetupListHeadings(headings, widths, PageYOffset);

                if (list.UserData == null)
                {
                    return;
                }

                for (int r = 0; r < list.UserData.Count; r++)
                {
                    // Each entry is split on '¤' into cells. Example: "A¤12" with three columns
                    // gives [A, 12, ""].
                    AddListRow(list.UserData[r].Split('¤'));
                }
            }

            /// <summary>
            /// The transactions of a security as the specification dialog shows them
            /// (Specifikation.GetAllSortedTransactions, for the dialog's depå): printDialogUserData
            /// holds the security's name ("All" for every security of the depå, which adds a name
            /// column) and, for one marked transaction, its GUID. The title stands above the
            /// column headings on every page.
            /// </summary>
            private void InitializeSpecifikation(System.Collections.Generic.List<string> userData)
            {
                // Missing entries default to empty, and an empty GUID turns off the row filter
                // below.
                string beteckning = userData != null && userData.Count > 0 ? userData[0] : "";
                string guid = userData != null && userData.Count > 1 ? userData[1] : "";
                bool allSecurities = beteckning == "All";

                // The name "All" is passed as an empty filter.
                System.Data.DataTable table = Specifikation.GetAllSortedTransactions(allSecurities ? "" : beteckning);
                if (table == null)
                {
                    return;
                }

                // The table's column names in print order, paired by index with the headings
                // below, so both lists must keep the same length and order.
                System.Collections.Generic.List<string> columns = new System.Collections.Generic.List<string>(new string[] {
                    "Datum", "Handelse", "Antalaktier", "Totantalaktier", "Anskaffningspris", "Utnyttjatanskaffningsvarde",
                    "Totaltoutnyttjatanskaffningsvardeforkvarvarandevardepapper", "Genomsnittligtanskaffningsvarde" });
                System.Collections.Generic.List<string> headings = new System.Collections.Generic.List<string>(new string[] {
                    "Datum", "Händelse", "Antal", "Totalt antal", "Anskaffningspris", "Utnyttjat anskaffningsvärde",
                    "Totalt outnyttjat anskaffningsvärde", "Genomsnittligt anskaffningsvärde" });
                // Both lists get the name column at the front, so their indexes stay paired.
                if (allSecurities)
                {
                    columns.Insert(0, "Namn");
                    headings.Insert(0, "Värdepapper");
                }

                SetupTitleAndHeadings("Specifikation för " + (allSecurities ? Specifikation.Depa : beteckning), headings.ToArray());

                foreach (System.Data.DataRow row in table.Rows)
                {
                    // With a GUID, only the matching transaction is printed; without one, every
                    // row is.
                    if (guid != "" && row["GUID"].ToString() != guid)
                    {
                        continue;
                    }

                    string[] cells = new string[columns.Count];
                    for (int i = 0; i < cells.Length; i++)
                    {
                        // Cells are read by column name, so the table must contain each of these
                        // columns.
                        cells[i] = row[columns[i]].ToString();
                    }
                    AddListRow(cells);
                }
            }

            /// <summary>
            /// The title and, below it, the column headings on every page; the columns share the
            /// page's width between its margins.
            /// </summary>
            private void SetupTitleAndHeadings(string content, string[] headings)
            {
                // The title is a header item, so SetupStaticElements draws it on every page at
                // ForceSetPosY.
                Text title = new Text();
                title.Content = content;
                title.FontSize = 14;
                title.FontWeight = System.Windows.FontWeights.Bold;
                title.ForceSetPosY = PageYOffset;
                // The usable width is the page width minus the side margin on both sides, for the
                // current orientation.
                title.Width = (HorizontalPage ? HorizontalPageSizeX - HorizontalPageXOffset * 2 : PageSizeX - PageXOffset * 2);
                headerDataList.Add(title);

                // All columns are equally wide. Example: 8 headings over a width of 500 give 62.5
                // each.
                double width = title.Width / headings.Length;
                double[] widths = new double[headings.Length];
                for (int i = 0; i < widths.Length; i++)
                {
                    widths[i] = width;
                }
                // The headings sit 25 below the title, so the rows start 45 below the top margin
                // (25 plus the 20 added in SetupListHeadings).
                SetupListHeadings(headings, widths, PageYOffset + 25);
            }

            /// <summary>
            /// A table under the title: its column names head the columns, each row one row.
            /// </summary>
            private void InitializeTable(string title, System.Data.DataTable table)
            {
                // A missing table adds no headings and no rows.
                if (table == null)
                {
                    return;
                }

                string[] headings = new string[table.Columns.Count];
                for (int i = 0; i < headings.Length; i++)
                {
                    headings[i] = table.Columns[i].ColumnName;
                }
                SetupTitleAndHeadings(title, headings);

                foreach (System.Data.DataRow row in table.Rows)
                {
                    string[] cells = new string[headings.Length];
                    for (int i = 0; i < cells.Length; i++)
                    {
                        // Cells are read by index, in the same order as the headings.
                        cells[i] = row[i].ToString();
                    }
                    AddListRow(cells);
                }
            }

            /// <summary>
            /// The K4 table (WinSkattMain.MakeK4Table, one row per sale): "K4" for the depå the
            /// context panel set in Specifikation.Depa, "K4Total" for every depå, as the K4 built
            /// from the transactions is.
            /// </summary>
            private void InitializeK4()
            {
                // K4Total sets the shared Specifikation.Depa to "All" before the table is built,
                // and the value is not restored here.
                if (report == Report.K4TOTAL)
                {
                    Specifikation.Depa = "All";
                }
                InitializeTable(report == Report.K4TOTAL ? "K4 totalt" : "K4 för " + Specifikation.Depa, WinSkattMainClass.WinSkattMain.MakeK4Table());
            }

            /// <summary>
            /// The holdings the portfolio form shows (its GetVardepapperCollection), under the
            /// headings of its list and the depå chosen on it (field 750000003).
            /// </summary>
            private void InitializeInnehav()
            {
                // A missing active form, or one of another type, gives no collection and therefore
                // no rows.
                CommonWinSkattFunctions.WinSkattFormWorksheet form = WinSkattMainClass.WinSkattMain.Instance.ActiveForm as CommonWinSkattFunctions.WinSkattFormWorksheet;
                System.Collections.ObjectModel.ObservableCollection<Forms.VardepapperCollectionObject> collection = form != null ? form.GetVardepapperCollection() : null;
                if (collection == null)
                {
                    return;
                }

                SetupTitleAndHeadings("Innehav " + form.GetXField(750000003, (CoreFormModel.FormModel)null), new string[] {
                    "Beteckning", "Aktuellt antal", "Anskaffningspris", "Marknadsvärde", "Datum för senaste kurs", "Förändring (kr)", "Förändring (%)" });

                foreach (Forms.VardepapperCollectionObject item in collection)
                {
                    // The values follow the order of the seven headings above.
                    AddListRow(new string[] { item.Namn, item.Aktuelltantal, item.Anskaffningspris, item.Marknadsvarde,
                        item.Datumforsenastekurs, item.Forandringkr, item.Forandringprocent });
                }
            }

            /// <summary>
            /// The tax calculation's printout: the calculation window's tab that holds the
            /// button named report, titled by the tab's header (Kund and Komplett print the same
            /// rows); with the window closed, a calculation built without showing it
            /// (Skatteberakning.CreateBerakning). Each shown text box is one row,
            /// labelled by the text to its left on its line (or, for a box at the left edge such as
            /// the comments, the text above it).
            /// </summary>
            private void InitializeSkatteberakning()
            {
                SkatteberakningMain.Skatteberakning window = SkatteberakningMain.Skatteberakning.Instance ?? SkatteberakningMain.Skatteberakning.CreateBerakning(report);
                // The button is looked up by the report name; its parent canvas is the tab content
                // whose boxes are printed. If any link is missing, no rows are added.
                System.Windows.Controls.Button button = window != null ? window.FindName(report) as System.Windows.Controls.Button : null;
                System.Windows.Controls.Canvas canvas = button != null ? button.Parent as System.Windows.Controls.Canvas : null;
                if (canvas == null)
                {
                    return;
                }

                // This expects the canvas to be the TabItem's direct content and its Header to be
                // a TextBlock.
                System.Windows.Controls.TabItem tab = canvas.Parent as System.Windows.Controls.TabItem;
                SetupTitleAndHeadings((tab.Header as System.Windows.Controls.TextBlock).Text, new string[] { "Uppgift", "Belopp" });

                // Rows follow the order of canvas.Children, not the on-screen position.
                foreach (System.Windows.UIElement element in canvas.Children)
                {
                    System.Windows.Controls.Primitives.TextBoxBase box = element as System.Windows.Controls.Primitives.TextBoxBase;
                    if (box == null || box.Visibility != System.Windows.Visibility.Visible)
                    {
                        continue;
                    }

                    System.Windows.Controls.TextBlock label = null;
                    // Label search: among the visible TextBlocks whose Left and Top are no greater
                    // than the box's, the one with the greatest Top wins. That is the nearest text
                    // on or above the box's line. Example: labels at Top 10 and 40 give the label
                    // at 40 to a box at Top 40 and also to a box at Top 55. An element without
                    // Canvas.Left or Top set returns NaN and never qualifies, and of two labels
                    // with equal Top the first is kept.
                    foreach (System.Windows.UIElement other in canvas.Children)
                    {
                        System.Windows.Controls.TextBlock block = other as System.Windows.Controls.TextBlock;
                        if (block != null && block.Visibility == System.Windows.Visibility.Visible &&
                            System.Windows.Controls.Canvas.GetLeft(block) <= System.Windows.Controls.Canvas.GetLeft(box) &&
                            System.Windows.Controls.Canvas.GetTop(block) <= System.Windows.Controls.Canvas.GetTop(box) &&
                            (label == null || System.Windows.Controls.Canvas.GetTop(block) > System.Windows.Controls.Canvas.GetTop(label)))
                        {
                            label = block;
                        }
                    }
                    // The comments of some tabs are a rich text box.
                    System.Windows.Controls.RichTextBox richTextBox = box as System.Windows.Controls.RichTextBox;
                    // A RichTextBox is read through a TextRange over its whole document and
                    // trimmed, since the range text ends with a paragraph break; any other box is
                    // read as TextBox.Text.
                    string value = richTextBox != null ? new System.Windows.Documents.TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd).Text.Trim() : (box as System.Windows.Controls.TextBox).Text;
                    AddListRow(new string[] { label != null ? label.Text : "", value });
                }
            }

            /// <summary>
            /// The dividend calculation the active form shows (P_UTD_1 on form 772, P_UTD2_1 on
            /// 775): the rows of the active company's SelvatoUtdelningsBerakning its grids hold (the
            /// years from the first holding in SelvatoForandring on), one column a year, and one
            /// row for each of the table's columns after the year, under the column's name.
            /// </summary>
            private void InitializeUtd()
            {
                CommonWinSkattFunctions.WinSkattFormWorksheet form = WinSkattMainClass.WinSkattMain.Instance.ActiveForm as CommonWinSkattFunctions.WinSkattFormWorksheet;
                // The grid is found by name on the active form's canvas, and the rows are read
                // from the DataTable bound as its DataContext.
                System.Windows.Controls.DataGrid grid = form != null ? form.Canvas.FindName("DataGrid1") as System.Windows.Controls.DataGrid : null;
                System.Data.DataTable table = grid != null ? grid.DataContext as System.Data.DataTable : null;
                if (table == null)
                {
                    return;
                }

                // The table is printed transposed: each table row, one InkAr value, becomes a
                // column, and each table column after InkAr becomes a printed row. Example: two
                // rows and columns [InkAr, A, B] give headings [Uppgift, y1, y2] and the printed
                // rows A and B.
                string[] headings = new string[table.Rows.Count + 1];
                headings[0] = "Uppgift";
                for (int r = 0; r < table.Rows.Count; r++)
                {
                    headings[r + 1] = table.Rows[r]["InkAr"].ToString();
                }
                SetupTitleAndHeadings("Utdelningsberäkning " + WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO.Namn, headings);

                // Columns up to and including InkAr are not printed as rows.
                for (int c = table.Columns.IndexOf("InkAr") + 1; c < table.Columns.Count; c++)
                {
                    string[] cells = new string[headings.Length];
                    cells[0] = table.Columns[c].ColumnName;
                    for (int r = 0; r < table.Rows.Count; r++)
                    {
                        cells[r + 1] = table.Rows[r][c].ToString();
                    }
                    AddListRow(cells);
                }
            }

            /// <summary>
            /// Column headings at posY on every page, each column starting where the one before it
            /// ends; the rows start one heading row below them.
            /// </summary>
            private void SetupListHeadings(string[] headings, double[] widths, double posY)
            {
                // Replaces headerColumn, which AddRow and AddListRow use for masking and for cell
                // positions, and adds it to headerDataList so the headings print on every page.
                // Example: widths [100, 80] from a PageXOffset of 30 place the headings at 30 and
                // 130.
                headerColumn = new Column();
                double posX = PageXOffset;
                for (int i = 0; i < headings.Length; i++)
                {
                    Text heading = new Text();
                    heading.Content = headings[i];
                    heading.PosX = posX;
                    heading.Width = widths[i];
                    heading.FontWeight = System.Windows.FontWeights.Bold;
                    heading.ForceSetPosY = posY;
                    headerColumn.Elements.Add(heading);
                    posX += widths[i];
                }
                headerDataList.Add(headerColumn);
                // Rows start 20 below the headings; CreateVisual adds this value to PageYOffset.
                HeaderYOffsetOfElements = posY - PageYOffset + 20;
            }

            /// <summary>
            /// One row under the headings: the values go into the columns in order; missing
            /// values leave their cells empty.
            /// </summary>
            private void AddListRow(string[] values)
            {
                // One cell per heading, so values beyond the headings are dropped.
                string[] cells = new string[headerColumn.Elements.Count];
                for (int i = 0; i < cells.Length; i++)
                {
                    cells[i] = i < values.Length ? values[i] : "";
                }

                // The row goes through AddRow with masking on, so a column with an empty heading
                // prints blank.
                Column row = AddRow("", false, null, cells);
                for (int i = 0; i < cells.Length; i++)
                {
                    // Each heading's position and width are copied to its cell, so the rows line
                    // up under their headings. The index matches because the empty text adds no
                    // extra cell in AddRow.
                    Text cell = row.Elements[i] as Text;
                    Text heading = headerColumn.Elements[i] as Text;
                    cell.PosX = heading.PosX;
                    cell.Width = heading.Width;
                }
            }

            /// <summary>
            /// Sorts only for the report "TEST_RAPPORT". listToSort must then be a
            /// List&lt;string[]&gt;, which is ordered in place by the fifth field (index 4) using
            /// the culture-sensitive string.CompareTo. Any other report leaves the list as it is.
            /// </summary>
            void SortList(object listToSort, string param = "")
            {
                if (report == "TEST_RAPPORT")
                {
                    var TEST_RAPPORT_LIST = listToSort as System.Collections.Generic.List<string[]>;
                    TEST_RAPPORT_LIST.Sort((obj0, obj1) => {
                        string obj0_Val = obj0[4];
                        string obj1_Val = obj1[4];
                        return obj0_Val.CompareTo(obj1_Val); //return comparison
                    });
                }
            }
        }
    }
}
