/*
 * Converts the pages of a WPF FixedDocument into an Excel workbook through EPPlus or a Word
 * document through Office interop, placing each text element of a page's first Canvas into a cell
 * or a tab-separated line according to a column grid. The grid comes either from line positions
 * stored per form and page by WorksheetInfoManager in a text file, or from the distinct left edges
 * of the text elements. For forms in the SkattDeklaration series, ToggleWorksheetDebugInfo turns
 * on an editor: clicks on the active canvas add red column or row lines, clicking a line removes
 * it, and toggling off stores the positions and saves the file. During export each page goes
 * through GetLogicalColumnsOfPage, then GetSavedRows for Excel, MeasureElements and
 * GetRealCanvasDimensions, then CreateExcelElements or the Word loop. MeasureElements must run
 * before the later steps because they read DesiredSize.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Xps.Packaging;

using WinSkattMainClass;
using CoreSharedResources.Dialogs;
using CoreMainForm;
using CoreMain;

using WinSkattDialogs;

using OfficeOpenXml;
using OfficeOpenXml.Style;

using Word = Microsoft.Office.Interop.Word;

namespace WinSkattExcelExport
{
	/// <summary>
	/// Callers reach everything through the shared Instance. Its grid manager,
	/// WorksheetInfo_Manager, is created together with it and reads the saved grid file at that
	/// point.
	/// </summary>
	public class WinSkattExcelExport
	{
        private static WinSkattExcelExport instance;
        /// <summary>
        /// Created on the first read of Instance and reused afterwards, so the editor flag and the
        /// loaded grid data last as long as that object.
        /// </summary>
        public static WinSkattExcelExport Instance
        {
            get
            {
                if (instance == null)
                    instance = new WinSkattExcelExport();
                return instance;
            }
        }

        /// <summary>
        /// Margin in canvas units assumed on non-worksheet pages. It is subtracted from element
        /// lefts and from the canvas width so that column 1 starts at the content edge.
        /// </summary>
        private double DefaultPageXOffset = 75;
        /// <summary>
        /// Top and bottom margin; GetRealCanvasDimensions subtracts it twice from the canvas height
        /// of non-worksheet pages.
        /// </summary>
        private double DefaultPageYOffset = 75;

        /// <summary>
        /// True while the grid editor shows lines on the active form; flipped by each
        /// ToggleWorksheetDebugInfo call that passes the series check.
        /// </summary>
        private bool WorksheetDebugInfoEnabled = false;
        
        /// <summary>
        /// Turning the editor on reloads the file, hooks canvas clicks and redraws the saved lines
        /// of the active form and page. Turning it off reads the lines back from the canvas,
        /// replaces the stored positions for this form and page, removes the lines and saves.
        /// </summary>
        public void ToggleWorksheetDebugInfo()
        {
            // Only forms in the SkattDeklaration series have a grid editor; other forms return
            // without changing the flag.
            if (CoreInfo.ApplicationInfo.FormInfo.GetSerie(WinSkattMain.Instance.ActiveForm.FormNo) != CoreInfo.Series.SkattDeklaration)
                return;

            WorksheetDebugInfoEnabled = !WorksheetDebugInfoEnabled;
            Canvas activeCanvas = WinSkattMain.Instance.ActiveForm.Canvas;

            if (WorksheetDebugInfoEnabled)
            {
                // Reload from the file so the redrawn lines match what was last saved.
                WorksheetInfo_Manager.Load();
                // Both handlers receive every left click and each checks the Ctrl keys itself, so
                // a plain click draws a column line and a Ctrl click draws a row line.
                activeCanvas.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(AddColumn);
                activeCanvas.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(AddRow);

                // Only the entry whose form number and page number both match the active form gets
                // its lines redrawn.
                for (int c = 0; c < WorksheetInfo_Manager.WorksheetInfoObjects.Count; c++)
                {
                    for (int c2 = 0; c2 < WorksheetInfo_Manager.WorksheetInfoObjects[c].pages.Count; c2++)
                    {
                        if (WinSkattMain.Instance.ActiveForm.FormNo == WorksheetInfo_Manager.WorksheetInfoObjects[c].formNo
                            && ((CoreMainForm.FormControlEvent)WinSkattMain.Instance.ActiveForm).PageNo == WorksheetInfo_Manager.WorksheetInfoObjects[c].pages[c2].pageNo)
                        {
                            // Stored positions are absolute canvas coordinates. Passing one as the
                            // sender makes AddColumn or AddRow place the line there instead of at
                            // the mouse.
                            for (int d = 0; d < WorksheetInfo_Manager.WorksheetInfoObjects[c].pages[c2].columns.Count; d++)
                                AddColumn(WorksheetInfo_Manager.WorksheetInfoObjects[c].pages[c2].columns[d], null);
                            for (int d = 0; d < WorksheetInfo_Manager.WorksheetInfoObjects[c].pages[c2].rows.Count; d++)
                                AddRow(WorksheetInfo_Manager.WorksheetInfoObjects[c].pages[c2].rows[d], null);
                        }
                    }
                }
            }
            else
            {
                // A new delegate for the same instance method compares equal to the one added
                // earlier, so these lines detach the handlers attached when the editor was turned
                // on.
                activeCanvas.MouseLeftButtonDown -= new System.Windows.Input.MouseButtonEventHandler(AddColumn);
                activeCanvas.MouseLeftButtonDown -= new System.Windows.Input.MouseButtonEventHandler(AddRow);

                // Store new values
                List<Rectangle> columns = new List<Rectangle>();
                // Column lines are recognised by the Uid that AddColumn gives them; any other
                // Rectangle on the canvas is ignored.
                for (int r = 0; r < activeCanvas.Children.Count; r++)
                {
                    if (activeCanvas.Children[r].GetType() == typeof(Rectangle))
                    {
                        Rectangle tmpChild = activeCanvas.Children[r] as Rectangle;
                        if (tmpChild.Uid == "WorksheetExcelInfoColumn")
                            columns.Add(tmpChild);
                    }
                }

                // Sorting by left keeps the stored positions ascending, which GetColumns needs
                // when it turns them into widths by subtracting neighbours.
                columns.Sort((Rectangle first, Rectangle second) =>
                {
                    double pos0 = Canvas.GetLeft(first);
                    double pos1 = Canvas.GetLeft(second);
                    return pos0.CompareTo(pos1);
                });

                List<Rectangle> rows = new List<Rectangle>();
                for (int r = 0; r < activeCanvas.Children.Count; r++)
                {
                    if (activeCanvas.Children[r].GetType() == typeof(Rectangle))
                    {
                        Rectangle tmpChild = activeCanvas.Children[r] as Rectangle;
                        if (tmpChild.Uid == "WorksheetExcelInfoRow")
                            rows.Add(tmpChild);
                    }
                }
                // Ascending tops let GetRows derive each row height as the difference from the
                // line above.
                rows.Sort((Rectangle first, Rectangle second) =>
                {
                    double pos0 = Canvas.GetTop(first);
                    double pos1 = Canvas.GetTop(second);
                    return pos0.CompareTo(pos1);
                });

                // didInsert records whether any stored worksheet has the active form number; if
                // none does, a new worksheet entry is created below.
                bool didInsert = false;
                for (int c = 0; c < WorksheetInfo_Manager.WorksheetInfoObjects.Count; c++)
                {
                    if (WorksheetInfo_Manager.WorksheetInfoObjects[c].formNo == WinSkattMain.Instance.ActiveForm.FormNo)
                    {
                        bool didSavePage = false;
                        for (int c2 = 0; c2 < WorksheetInfo_Manager.WorksheetInfoObjects[c].pages.Count; c2++)
                        {
                            if (WorksheetInfo_Manager.WorksheetInfoObjects[c].pages[c2].pageNo == ((FormControlEvent)WinSkattMain.Instance.ActiveForm).PageNo)
                            {
                                // The page's previous positions are replaced, not merged, so lines
                                // removed in the editor also disappear from the stored data.
                                WorksheetInfo_Manager.WorksheetInfoObjects[c].pages[c2].columns.Clear();
                                for (int r = 0; r < columns.Count; r++)
                                {
                                    double left = Canvas.GetLeft(columns[r]);
                                    WorksheetInfo_Manager.WorksheetInfoObjects[c].pages[c2].columns.Add(left);
                                }
                                
                                WorksheetInfo_Manager.WorksheetInfoObjects[c].pages[c2].rows.Clear();
                                for (int r = 0; r < rows.Count; r++)
                                {
                                    double top = Canvas.GetTop(rows[r]);
                                    WorksheetInfo_Manager.WorksheetInfoObjects[c].pages[c2].rows.Add(top);
                                }
                                didSavePage = true;
                            }
                        }
                        // The form is known but this page number is not stored yet, so a page
                        // entry holding the current lines is added.
                        if (!didSavePage)
                        {
                            WorksheetInfoManager.WorksheetInfo.InfoPage p = new WorksheetInfoManager.WorksheetInfo.InfoPage();
                            p.pageNo = ((FormControlEvent)WinSkattMain.Instance.ActiveForm).PageNo;
                            WorksheetInfo_Manager.WorksheetInfoObjects[c].pages.Add(p);

                            for (int r = 0; r < columns.Count; r++)
                            {
                                double left = Canvas.GetLeft(columns[r]);
                                p.columns.Add(left);
                            }

                            for (int r = 0; r < rows.Count; r++)
                            {
                                double top = Canvas.GetTop(rows[r]);
                                p.rows.Add(top);
                            }
                        }
                        didInsert = true;
                    }
                }
                if (!didInsert)
                {
                    // The active form has no stored entry yet, so a worksheet with this single
                    // page is added.
                    WorksheetInfoManager.WorksheetInfo s = new WorksheetInfoManager.WorksheetInfo();
                    s.formNo = WinSkattMain.Instance.ActiveForm.FormNo;
                    WorksheetInfo_Manager.WorksheetInfoObjects.Add(s);

                    WorksheetInfoManager.WorksheetInfo.InfoPage p = new WorksheetInfoManager.WorksheetInfo.InfoPage();
                    p.pageNo = ((FormControlEvent)WinSkattMain.Instance.ActiveForm).PageNo;
                    s.pages.Add(p);

                    for (int r = 0; r < columns.Count; r++)
                    {
                        double left = Canvas.GetLeft(columns[r]);
                        p.columns.Add(left);
                    }

                    for (int r = 0; r < rows.Count; r++)
                    {
                        double top = Canvas.GetTop(rows[r]);
                        p.rows.Add(top);
                    }
                }

                
                // Removes both column and row lines, since both Uids contain this marker. The r--
                // keeps the index on the element that moved into the removed slot.
                for (int r = 0; r < activeCanvas.Children.Count; r++)
                {
                    if (activeCanvas.Children[r].GetType() == typeof(Rectangle))
                    {
                        Rectangle tmpChild = activeCanvas.Children[r] as Rectangle;
                        if (tmpChild.Uid.Contains("WorksheetExcelInfo"))
                            activeCanvas.Children.RemoveAt(r--);
                    }
                }

                // Save drops pages with no lines and forms with no pages before writing; the
                // following Load rebuilds the in-memory lists from the written file.
                WorksheetInfo_Manager.Save();
                WorksheetInfo_Manager.Load();
            }
        }

        /// <summary>
        /// Serves as both click handler and redraw helper. From ToggleWorksheetDebugInfo the sender
        /// is a boxed double holding the left position and e is null; from a click the sender is
        /// the canvas and the position comes from the mouse. Clicks with either Ctrl key held are
        /// left to AddRow.
        /// </summary>
        public void AddColumn(object sender, MouseButtonEventArgs e)
        {
            if (sender.GetType() != typeof(double))
            {
                if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    return;
            }
            
            Canvas activeCanvas = WinSkattMain.Instance.ActiveForm.Canvas;
            Rectangle SnapLine = new Rectangle();
            SnapLine.Fill = System.Windows.Media.Brushes.Red;
            SnapLine.Width = 2;
            SnapLine.Height = activeCanvas.Height;
            SnapLine.SetValue(Panel.ZIndexProperty, 100);
            // ToggleWorksheetDebugInfo finds the line by this Uid, both to store its position and
            // to remove it.
            SnapLine.Uid = "WorksheetExcelInfoColumn";
            // The -1 margin shifts the 2-unit line left so it is centred on the stored position,
            // while Canvas.GetLeft still returns the position itself.
            SnapLine.Margin = new Thickness(-1, 0, 0, 0);
            activeCanvas.Children.Add(SnapLine);

            if (sender.GetType() == typeof(double))
                Canvas.SetLeft(SnapLine, (double)sender);
            else
                Canvas.SetLeft(SnapLine, e.GetPosition(activeCanvas).X);

            Canvas.SetTop(SnapLine, 0);

            // Clicking an existing line removes it instead of adding another.
            SnapLine.MouseLeftButtonDown += new MouseButtonEventHandler(RemoveColumn);
        }
        /// <summary>
        /// Row counterpart of AddColumn: a click adds a row only while a Ctrl key is held, and a
        /// boxed double sender gives the top position directly.
        /// </summary>
        public void AddRow(object sender, MouseButtonEventArgs e)
        {
            if (sender.GetType() != typeof(double) && !Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                return;

            Canvas activeCanvas = WinSkattMain.Instance.ActiveForm.Canvas;
            Rectangle SnapLine = new Rectangle();
            SnapLine.Fill = System.Windows.Media.Brushes.Red;
            // Spans the canvas width and is 2 units tall, with a -1 top margin so it is centred on
            // the stored top.
            SnapLine.Width = activeCanvas.Width;
            SnapLine.Height = 2;
            SnapLine.SetValue(Panel.ZIndexProperty, 100);
            SnapLine.Uid = "WorksheetExcelInfoRow";
            SnapLine.Margin = new Thickness(0, -1, 0, 0);
            activeCanvas.Children.Add(SnapLine);

            if (sender.GetType() == typeof(double))
                Canvas.SetTop(SnapLine, (double)sender);
            else
                Canvas.SetTop(SnapLine, e.GetPosition(activeCanvas).Y);

            Canvas.SetLeft(SnapLine, 0);

            SnapLine.MouseLeftButtonDown += new MouseButtonEventHandler(RemoveRow);
        }

        /// <summary>
        /// Removes a column line the user clicked. Marking the event handled keeps the same click
        /// from reaching the canvas handlers, which would otherwise draw a new line at that spot.
        /// </summary>
        public void RemoveColumn(object sender, MouseButtonEventArgs e)
        {
            Rectangle activeRectangle = sender as Rectangle;
            Canvas activeCanvas = WinSkattMain.Instance.ActiveForm.Canvas;

            activeRectangle.MouseLeftButtonDown -= new MouseButtonEventHandler(RemoveColumn);
            activeCanvas.Children.Remove(activeRectangle);
            e.Handled = true;
        }
        /// <summary>
        /// Same as RemoveColumn, for row lines.
        /// </summary>
        public void RemoveRow(object sender, MouseButtonEventArgs e)
        {
            Rectangle activeRectangle = sender as Rectangle;
            Canvas activeCanvas = WinSkattMain.Instance.ActiveForm.Canvas;

            activeRectangle.MouseLeftButtonDown -= new MouseButtonEventHandler(RemoveRow);
            activeCanvas.Children.Remove(activeRectangle);
            e.Handled = true;
        }

        /// <summary>
        /// Maps an element's left edge to a 1-based column by walking cumulative widths.
        /// Non-worksheet pages compare left minus DefaultPageXOffset, matching the shift
        /// GetLogicalColumnsOfPage applied. A left past every column lands in the last one.
        /// Example: widths [100, 150, 150, 200] and a worksheet left of 120 give sums 100, then
        /// 250, so column 2.
        /// </summary>
        private int GetColumnOfLeft(string pageType, ref List<double> columns, double left, double width)
		{
            if (!pageType.Contains("Worksheet"))
            {
                double savedLeft = 0;
                for (int c = 0; c < columns.Count; c++)
                {
                    savedLeft += columns[c];
                    if (left - DefaultPageXOffset < savedLeft)
                        return c + 1;
                }
            }
            else
            {
                double savedLeft = 0;
                for (int c = 0; c < columns.Count; c++)
                {
                    savedLeft += columns[c];
                    if (left < savedLeft)
                        return c + 1;
                }
            }
			return columns.Count;
		}
        /// <summary>
        /// Width of a zero-based column, or 0 when the index is past the end of the list.
        /// </summary>
        private double GetColumnWidth(ref List<double> columns, int column)
        {
            double foundWidth = 0;
            if (columns.Count > column)
                foundWidth = columns[column];
            return foundWidth;
        }

		/**
			Returns a sorted list of each individual column that seems to have content in it.
		 */
        private List<double> GetLogicalColumnsOfPage(string pageType, Canvas canvas)
        {
            // Returns widths from left to right, not positions, and the last width runs to the
            // canvas edge. Example with found lefts 75, 175 and 375 on a non-worksheet canvas 600
            // wide: shifted to 0, 100 and 300, content width 450, widths [100, 200, 150].
            List<double> returnValue = new List<double>();

            // Saved values
            if (pageType.Contains("Worksheet"))
            {
                // Worksheet page tags are split on '-', with the form number at index 1 and the
                // page number at index 2.
                string[] split = pageType.Split('-');
                long formNo = long.Parse(split[1]);
                long pageNo = long.Parse(split[2]);

                // GetColumns builds a fresh list of widths, so adding the remainder below leaves
                // the stored data unchanged.
                List<double> saved = WorksheetInfo_Manager.GetColumns(formNo, pageNo);
                if (saved != null)
                {
                    double totalWidth = 0;
                    for (int s = 0; s < saved.Count; s++)
                        totalWidth += saved[s];
                    // The space from the last stored line to the canvas edge becomes a final
                    // column. Example: stored lefts 100, 250 and 400 give widths [100, 150, 150],
                    // and on a canvas 600 wide the last width is 200.
                    totalWidth = canvas.Width - totalWidth;
                    saved.Add(totalWidth);
                    return saved;
                }
            }

            // Check for columns manually
            List<PossibleColumn> cInfo = new List<PossibleColumn>();

            // Without stored lines, each distinct left position of a text element starts a column.
            // Equality is exact, so lefts that differ by a fraction form separate columns.
            for (int c = 0; c < canvas.Children.Count; c++)
            {
                UIElement child = canvas.Children[c];
                if (child.GetType() != typeof(TextBlock) && child.GetType() != typeof(TextBox) && child.GetType() != typeof(RichTextBox))
                    continue;
                double left = Canvas.GetLeft(child);

                PossibleColumn newColumn = new PossibleColumn(left);

                bool didCopy = false;
                for (int r = 0; r < cInfo.Count; r++)
                {
                    if (cInfo[r].IsCopy(newColumn))
                    {
                        didCopy = true;
                        cInfo[r].numOfElements++;
                    }
                }
                if (!didCopy)
                    cInfo.Add(newColumn);
            }
            int totalElements = 0;
            for (int c = 0; c < cInfo.Count; c++)
                totalElements += cInfo[c].numOfElements;

            // Sorting by left is required because the widths below are differences between
            // neighbouring starts.
            cInfo.Sort((PossibleColumn first, PossibleColumn second) =>
            {
                return first.left.CompareTo(second.left);
            });

            double canvasWidth = 0;
            if (!pageType.Contains("Worksheet"))
            {

                // Offset the canvas to the default position
                for (int c = 0; c < cInfo.Count; c++)
                    cInfo[c].left -= DefaultPageXOffset;
                // Margins come off both sides of the canvas, so the last column ends at the right
                // margin.
                canvasWidth = canvas.Width - DefaultPageXOffset - DefaultPageXOffset;
            }
            else
            {
                canvasWidth = canvas.Width;
            }

            for (int c = 0; c < cInfo.Count; c++)
            {
                if (c == cInfo.Count - 1)
                    returnValue.Add(canvasWidth - cInfo[c].left);
                else
                    returnValue.Add(cInfo[c + 1].left - cInfo[c].left);
            }
            cInfo.Clear();

            return returnValue;
        }
        /// <summary>
        /// Gives row heights for a worksheet page from its stored row lines plus a final row down
        /// to the canvas bottom. It returns null when the page is not a worksheet or has no stored
        /// rows, and null makes CreateExcelElements stack rows from element positions. Example:
        /// stored tops 40 and 100 on a canvas 800 tall give [40, 60, 700].
        /// </summary>
        private List<double> GetSavedRows(string pageType, Canvas canvas)
        {
            // Saved values
            if (pageType.Contains("Worksheet"))
            {
                string[] split = pageType.Split('-');
                long formNo = long.Parse(split[1]);
                long pageNo = long.Parse(split[2]);

                List<double> saved = WorksheetInfo_Manager.GetRows(formNo, pageNo);
                if (saved != null)
                {
                    double totalHeight = 0;
                    for (int s = 0; s < saved.Count; s++)
                        totalHeight += saved[s];
                    totalHeight = canvas.Height - totalHeight;
                    saved.Add(totalHeight);
                    return saved;
                }
            }
            return null;
        }

        /// <summary>
        /// Measures every text element with unlimited space so that DesiredSize holds the size it
        /// needs without constraint. GetRealCanvasDimensions, CreateExcelElements and the Word loop
        /// all read DesiredSize, so this must run first on each page.
        /// </summary>
        private void MeasureElements(Canvas canvas)
        {
            for (int c = 0; c < canvas.Children.Count; c++)
            {
                UIElement child = canvas.Children[c];
                if (child.GetType() != typeof(TextBlock) && child.GetType() != typeof(TextBox) && child.GetType() != typeof(RichTextBox))
                    continue;

                if (child.GetType() == typeof(TextBlock))
                {
                    TextBlock tmpChild = child as TextBlock;
                    tmpChild.UpdateLayout();
                    tmpChild.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                }
                else if (child.GetType() == typeof(TextBox))
                {
                    TextBox tmpChild = child as TextBox;
                    tmpChild.UpdateLayout();
                    tmpChild.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                }
                else if (child.GetType() == typeof(RichTextBox))
                {
                    RichTextBox tmpChild = child as RichTextBox;
                    tmpChild.UpdateLayout();
                    tmpChild.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                }
            }
        }
        /// <summary>
        /// Gives the extent in canvas units that output sizes are scaled against. Worksheet pages
        /// use the full canvas. Other pages start from the canvas minus margins, grow to fit the
        /// text elements, then lose the left margin and gain 0.25 per column.
        /// </summary>
        public void GetRealCanvasDimensions(ref double width, ref double height, Canvas canvas, ref List<double> columns, string pageType)
        {
            // For worksheets we don't want to remove the offset, instead we want the whole page
            if (pageType.Contains("Worksheet"))
            {
                width = canvas.Width;
                height = canvas.Height;
                return;
            }


            width = (canvas.Width - DefaultPageXOffset);
            height = (canvas.Height - (DefaultPageYOffset + DefaultPageYOffset));

            // Tracks the highest top and lowest bottom of any text. With no text the span is
            // negative, so the margin-reduced height is kept.
            double minHeight = double.MaxValue;
            double maxHeight = double.MinValue;

            for (int c = 0; c < canvas.Children.Count; c++)
            {
                UIElement child = canvas.Children[c];
                if (child.GetType() != typeof(TextBlock) && child.GetType() != typeof(TextBox) && child.GetType() != typeof(RichTextBox))
                    continue;

                double tb_left = 0;
                double tb_top = 0;
                double tb_width = 0;
                double tb_height = 0;

                if (child.GetType() == typeof(TextBlock))
                {
                    TextBlock tmpChild = child as TextBlock;
                    tb_top = Canvas.GetTop(tmpChild);
                    tb_left = Canvas.GetLeft(tmpChild);
                    tb_width = tmpChild.DesiredSize.Width;
                    tb_height = tmpChild.DesiredSize.Height;
                }
                else if (child.GetType() == typeof(TextBox))
                {
                    TextBox tmpChild = child as TextBox;
                    tb_top = Canvas.GetTop(tmpChild);
                    tb_left = Canvas.GetLeft(tmpChild);
                    tb_width = tmpChild.DesiredSize.Width;
                    tb_height = tmpChild.DesiredSize.Height;
                }
                else if (child.GetType() == typeof(RichTextBox))
                {
                    RichTextBox tmpChild = child as RichTextBox;
                    tb_top = Canvas.GetTop(tmpChild);
                    tb_left = Canvas.GetLeft(tmpChild);
                    tb_width = tmpChild.DesiredSize.Width;
                    tb_height = tmpChild.DesiredSize.Height;
                }

                if (tb_top < minHeight)
                    minHeight = tb_top;
                if (tb_top + tb_height > maxHeight)
                    maxHeight = tb_top + tb_height;
                double right = tb_left + tb_width;
                if (right > width)
                    width = right;
            }
            // Example: a canvas 800 tall starts at 650; text spanning from top 90 to bottom 900
            // gives 810, which is larger and is used.
            height = Math.Max(maxHeight - minHeight, height);

            // Example: a canvas 600 wide starts at 525, text ending at 560 raises it to 560, minus
            // 75 gives 485, and with 4 columns the result is 486.
            width = width - DefaultPageXOffset;
            width = width + (columns.Count * 0.25);
        }

        

        /// <summary>
        /// A candidate column found from element positions: its left edge and how many text
        /// elements start exactly there.
        /// </summary>
        private class PossibleColumn
        {
            public double left;
            public int numOfElements;

            public PossibleColumn(double _left)
            {
                left = _left;
                numOfElements = 1;
            }
            /// <summary>
            /// Exact comparison of doubles; GetLogicalColumnsOfPage treats a match as the same
            /// column.
            /// </summary>
            public bool IsCopy(PossibleColumn column)
            {
                return left == column.left;
            }
        }

		/// <summary>
		/// Writes one page's text elements into excelWorksheet, scaling canvas heights and font
		/// sizes by excelPageHeight / realCanvasHeight. With saved rows, each element's row comes
		/// from the row boundaries; without them, rows are stacked in child order from the gaps
		/// between elements. Columns come from GetColumnOfLeft.
		/// </summary>
		private void CreateExcelElements(Canvas canvas, double excelPageHeight, double realCanvasHeight, string pageType, ref List<double> columns, ref List<double> rows, ref ExcelWorksheet excelWorksheet)
		{
            // Set up rows if saved
            if (rows != null)
            {
                // Example: excelPageHeight 750, realCanvasHeight 1000 and a stored row of 40 give
                // an Excel row height of 30.
                for (int r = 0; r < rows.Count; r++)
                {
                    // +1 since 0 indexed
                    excelWorksheet.Row(r + 1).Height = excelPageHeight * (rows[r] / realCanvasHeight);
                    excelWorksheet.Cells[r + 1, 1].Value = "";
                }
            }

            // currentRow is the 1-based row being filled, currentBottom is the lowest bottom edge
            // written so far, and rowHeightSet says whether currentRow already has its height from
            // an element.
            int currentRow = 1;
            double currentBottom = 0;
            bool rowHeightSet = false;

			// Children are processed in canvas order, not sorted by top, and row stacking follows
			// that order.
			for (int c = 0; c < canvas.Children.Count; c++)
			{
				UIElement child = canvas.Children[c];
				if (child.GetType() != typeof(TextBlock) && child.GetType() != typeof(TextBox) && child.GetType() != typeof(RichTextBox))
					continue;

				double tb_left = 0;
                double tb_top = 0;
                double tb_width = 0;
                double tb_height = 0;
				string tb_text = "";
				float tb_fontSize = 0;
				string tb_fontFamily = "";
				bool tb_isItalic = false;
				bool tb_isBold = false;
				ExcelHorizontalAlignment tb_horisontalAlignment = ExcelHorizontalAlignment.Left;
				ExcelVerticalAlignment tb_verticalAlignment = ExcelVerticalAlignment.Center;

				if (child.GetType() == typeof(TextBlock))
				{
					TextBlock tmpChild = child as TextBlock;
                    tb_left = Canvas.GetLeft(tmpChild);
                    tb_top = Canvas.GetTop(tmpChild);
                    tb_width = tmpChild.DesiredSize.Width;
                    tb_height = tmpChild.DesiredSize.Height;
					tb_text = tmpChild.Text;
					// Example: FontSize 12 with excelPageHeight 750 and realCanvasHeight 1000
					// gives 9.
					tb_fontSize = (float)(excelPageHeight * (tmpChild.FontSize / realCanvasHeight));
					tb_fontFamily = tmpChild.FontFamily.Source;
					tb_isItalic = tmpChild.FontStyle == System.Windows.FontStyles.Italic;
					// Any weight other than Normal counts as bold, so SemiBold or Medium also
					// become bold.
					tb_isBold = tmpChild.FontWeight != System.Windows.FontWeights.Normal;
					bool wrap = tmpChild.TextWrapping == System.Windows.TextWrapping.Wrap;

					// Alignments other than these three, such as Justify, keep the Left default.
					if (tmpChild.TextAlignment == System.Windows.TextAlignment.Center)
						tb_horisontalAlignment = ExcelHorizontalAlignment.Center;
					else if (tmpChild.TextAlignment == System.Windows.TextAlignment.Left)
						tb_horisontalAlignment = ExcelHorizontalAlignment.Left;
					else if (tmpChild.TextAlignment == System.Windows.TextAlignment.Right)
						tb_horisontalAlignment = ExcelHorizontalAlignment.Right;
				}
				else if (child.GetType() == typeof(TextBox))
				{
					TextBox tmpChild = child as TextBox;
                    tb_left = Canvas.GetLeft(tmpChild);
                    tb_top = Canvas.GetTop(tmpChild);
                    tb_width = tmpChild.DesiredSize.Width;
                    tb_height = tmpChild.DesiredSize.Height;
					tb_text = tmpChild.Text;
					tb_fontSize = (float)(excelPageHeight * (tmpChild.FontSize / realCanvasHeight));
					tb_fontFamily = tmpChild.FontFamily.Source;
					tb_isItalic = tmpChild.FontStyle == System.Windows.FontStyles.Italic;
					tb_isBold = tmpChild.FontWeight != System.Windows.FontWeights.Normal;
					bool wrap = tmpChild.TextWrapping == System.Windows.TextWrapping.Wrap;

					if (tmpChild.TextAlignment == System.Windows.TextAlignment.Center)
						tb_horisontalAlignment = ExcelHorizontalAlignment.Center;
					else if (tmpChild.TextAlignment == System.Windows.TextAlignment.Left)
						tb_horisontalAlignment = ExcelHorizontalAlignment.Left;
					else if (tmpChild.TextAlignment == System.Windows.TextAlignment.Right)
						tb_horisontalAlignment = ExcelHorizontalAlignment.Right;
				}
				else if (child.GetType() == typeof(RichTextBox))
				{
					RichTextBox tmpChild = child as RichTextBox;
                    tb_left = Canvas.GetLeft(tmpChild);
                    tb_top = Canvas.GetTop(tmpChild);
                    tb_width = tmpChild.DesiredSize.Width;
                    tb_height = tmpChild.DesiredSize.Height;
					// Rich text is read through MainCore.GetRichTextBoxText and is always exported
					// left aligned.
					tb_text = MainCore.GetRichTextBoxText(tmpChild);
					tb_fontSize = (float)(excelPageHeight * (tmpChild.FontSize / realCanvasHeight));
					tb_fontFamily = tmpChild.FontFamily.Source;
					tb_isItalic = tmpChild.FontStyle == System.Windows.FontStyles.Italic;
					tb_isBold = tmpChild.FontWeight != System.Windows.FontWeights.Normal;

					tb_horisontalAlignment = ExcelHorizontalAlignment.Left;
				}

				// Carriage returns are dropped, so a CRLF pair leaves only the line feed in the
				// cell text.
				tb_text = tb_text.Replace("\r", "");

				// Elements whose text is empty after removing carriage returns take no row and do
				// not move currentBottom.
				if (tb_text != "")
				{
					// Without saved rows, rows are stacked by comparing each top with the lowest
					// bottom edge seen so far. The first text element, with currentBottom still 0,
					// goes in row 1.
					if (currentBottom != 0)
					{
						// A positive gap means space between this element and the lowest bottom so
						// far, zero means it starts exactly there, and a negative gap means it
						// overlaps and normally shares the row.
						double gap = tb_top - currentBottom;
						if (gap == 0)
						{
							currentRow++;
							rowHeightSet = false;
						}
						else if (gap > 0)
						{
                            // Without saved rows the gap becomes its own spacer row. Example:
                            // currentBottom 100, top 130 and a scale of 0.75 make row 2 a spacer
                            // 22.5 high and put the text in row 3. With saved rows nothing happens
                            // here, because the row is looked up below.
                            if (rows == null)
                            {
                                currentRow++;
                                double diffHeight = excelPageHeight * (gap / realCanvasHeight);
                                excelWorksheet.Row(currentRow).Height = diffHeight;
                                excelWorksheet.Cells[currentRow, 1].Value = "";
                                currentRow++;
                                rowHeightSet = false;
                            }
						}
                        else if(pageType.Contains("Worksheet") && gap > -1)
                        {
                            // On worksheet pages an overlap of less than one canvas unit still
                            // starts a new row. Larger overlaps, and any overlap on other pages,
                            // keep the current row.
                            currentRow++;
                            rowHeightSet = false;
                        }
					}
					// Only the first element of a row sets that row's height, from its own height,
					// and only when no rows are saved.
					if (!rowHeightSet && rows == null)
					{
						double blockHeight = excelPageHeight * (tb_height / realCanvasHeight);
						excelWorksheet.Row(currentRow).Height = blockHeight;
						rowHeightSet = true;
					}
					// Max keeps a shorter, overlapping element from pulling the bottom back up.
					currentBottom = Math.Max(currentBottom, tb_top + tb_height);



                    int currentCol = GetColumnOfLeft(pageType, ref columns, tb_left, tb_width);


                    // Saved rows override the stacked row: the element goes in the first row whose
                    // cumulative bottom is below its top. Example: rows [40, 60, 700] and top 70
                    // give sums 40, then 100, so row 2. A top past every boundary keeps the
                    // previous currentRow.
                    if (rows != null)
                    {
                        double height = 0;
                        for (int r = 0; r < rows.Count; r++)
                        {
                            height += rows[r];
                            if (tb_top < height)
                            {
                                currentRow = r + 1;
                                break;
                            }
                        }
                    }

					// A later element that maps to the same cell overwrites its text and style.
					excelWorksheet.Cells[currentRow, currentCol].Value = tb_text;

					excelWorksheet.Cells[currentRow, currentCol].Style.Font.Bold = tb_isBold;
					excelWorksheet.Cells[currentRow, currentCol].Style.Font.Italic = tb_isItalic;
					excelWorksheet.Cells[currentRow, currentCol].Style.Font.Size = tb_fontSize;
					excelWorksheet.Cells[currentRow, currentCol].Style.Font.Name = tb_fontFamily;

					excelWorksheet.Cells[currentRow, currentCol].Style.HorizontalAlignment = tb_horisontalAlignment;
					// Vertical alignment is always centred; only horizontal alignment follows the
					// element.
					excelWorksheet.Cells[currentRow, currentCol].Style.VerticalAlignment = tb_verticalAlignment;
				}
			}
		}

        /// <summary>
        /// Builds one paragraph per text line. An element in column 1 starts a new line, and
        /// elements in later columns are appended after tabs. A line is written to the document
        /// when the next column-1 element arrives or the page ends.
        /// </summary>
        public void ExportToWord(FixedDocument fixedDocument, string fileName)
        {
            // Starts a new Word instance. It stays hidden until the document is saved, and on
            // cancel it is quit without saving.
            Microsoft.Office.Interop.Word._Application oWord = new Microsoft.Office.Interop.Word.Application();
            Microsoft.Office.Interop.Word._Document oDoc;
            Microsoft.Office.Interop.Word.Range wrdRng;

            object template = System.Type.Missing;
            object newTemplate = System.Type.Missing;
            object documentType = System.Type.Missing;
            object visible = System.Type.Missing;

            oDoc = oWord.Documents.Add(ref template, ref newTemplate, ref documentType, ref visible);
            // Paragraph format and page setup are applied through the active window's selection
            // before any text is inserted.
            oWord.ActiveWindow.Selection.ParagraphFormat.LineSpacingRule = Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpaceSingle;
            oWord.ActiveWindow.Selection.ParagraphFormat.SpaceAfter = 2f;
            oWord.ActiveWindow.Selection.PageSetup.HeaderDistance = 0;
            oWord.ActiveWindow.Selection.PageSetup.TopMargin = 0;
            oWord.ActiveWindow.Selection.PageSetup.BottomMargin = 20;

            // "noAdd" marks that no element of the current page has been taken yet. It differs
            // from "", which means a line was just flushed or a Rectangle started an empty line.
            string currentText = "noAdd";
            float currentFontSize = 0;
            bool currentBold = false;
            bool currentItalic = false;
            int currentColumn = 1;

            object missing = System.Type.Missing;

            object start = 0;
            object end = 0;

            // wrdRng starts as an empty range at the document start and is moved to its end before
            // each insert.
            wrdRng = oDoc.Range(ref start, ref end);



            LoadingDlg.Open(fixedDocument.Pages.Count, true, "Utskrift");
            LoadingDlg.SetText("Konverterar sidor");

            List<double> columns = null;
            string prevPageType = null;
            for (int i = 0; i < fixedDocument.Pages.Count; i++)
            {
                currentText = "noAdd";
                // Fixed height that font sizes are scaled to in the Word output, in the role
                // excelPageHeight plays for Excel.
                double pageHeight = 750;

                LoadingDlg.SetCurrentElement(i);
                LoadingDlg.SetText("Konverterar sida " + (i + 1).ToString());

                if (LoadingDlg.Cancel)
                {
                    object doNotSave = Microsoft.Office.Interop.Word.WdSaveOptions.wdDoNotSaveChanges;
                    oWord.Quit(ref doNotSave, ref missing, ref missing);
                    return;
                }

                FixedPage pageChild = fixedDocument.Pages[i].Child;
                // Only the first child of each FixedPage is read, and it is taken as the Canvas
                // holding the text elements.
                Canvas canvas = pageChild.Children[0] as Canvas;

                string pageType = "";
                if (canvas.Tag != null && canvas.Tag.ToString() != "") pageType = canvas.Tag.ToString();

                // Columns are reused across consecutive pages with the same tag; worksheet pages
                // always recompute them, because each one can have its own stored lines.
                if (pageType != prevPageType || pageType.Contains("Worksheet"))
                {
                    if (columns != null)
                        columns.Clear();
                    columns = GetLogicalColumnsOfPage(pageType, canvas);
                }

                Microsoft.Office.Interop.Word.ParagraphFormat tab = wrdRng.ParagraphFormat;
                // SetUpTabs clears the existing tab stops on the range's paragraphs, so tabs fall
                // on Word's default stops.
                SetUpTabs(ref oWord, tab, pageType, columns);



                prevPageType = pageType;

                // Must come before GetRealCanvasDimensions and the element loop, which read
                // DesiredSize.
                MeasureElements(canvas);

                double realCanvasWidth = 0;
                double realCanvasHeight = 0;
                GetRealCanvasDimensions(ref realCanvasWidth, ref realCanvasHeight, canvas, ref columns, pageType);

                for (int c = 0; c < canvas.Children.Count; c++)
                {
                    UIElement child = canvas.Children[c];
                    // Rectangles are taken too. They keep left 0 and empty text, so whenever the
                    // first column width is positive they land in column 1 and act as line
                    // separators below.
                    if (child.GetType() != typeof(TextBlock) && child.GetType() != typeof(TextBox) && child.GetType() != typeof(RichTextBox) && child.GetType() != typeof(Rectangle))
                        continue;

                    double tb_left = 0;
                    double tb_top = 0;
                    double tb_width = 0;
                    double tb_height = 0;
                    string tb_text = "";
                    float tb_fontSize = 0;
                    string tb_fontFamily = "";
                    bool tb_isItalic = false;
                    bool tb_isBold = false;

                    if (child.GetType() != typeof(Rectangle))
                    {
                        if (child.GetType() == typeof(TextBlock))
                        {
                            TextBlock tmpChild = child as TextBlock;
                            tb_left = Canvas.GetLeft(tmpChild);
                            tb_top = Canvas.GetTop(tmpChild);
                            tb_width = tmpChild.DesiredSize.Width;
                            tb_height = tmpChild.DesiredSize.Height;
                            tb_text = tmpChild.Text;
                            // Example: FontSize 10, pageHeight 750 and realCanvasHeight 1000 give
                            // 7.5 points.
                            tb_fontSize = (float)(pageHeight * (tmpChild.FontSize / realCanvasHeight));
                            tb_fontFamily = tmpChild.FontFamily.Source;
                            tb_isItalic = tmpChild.FontStyle == System.Windows.FontStyles.Italic;
                            tb_isBold = tmpChild.FontWeight != System.Windows.FontWeights.Normal;
                            
                            bool tb_textWrapping = tmpChild.TextWrapping == System.Windows.TextWrapping.Wrap;
                        }
                        else if (child.GetType() == typeof(TextBox))
                        {
                            TextBox tmpChild = child as TextBox;
                            tb_left = Canvas.GetLeft(tmpChild);
                            tb_top = Canvas.GetTop(tmpChild);
                            tb_width = tmpChild.DesiredSize.Width;
                            tb_height = tmpChild.DesiredSize.Height;
                            tb_text = tmpChild.Text;
                            tb_fontSize = (float)(pageHeight * (tmpChild.FontSize / realCanvasHeight));
                            tb_fontFamily = tmpChild.FontFamily.Source;
                            tb_isItalic = tmpChild.FontStyle == System.Windows.FontStyles.Italic;
                            tb_isBold = tmpChild.FontWeight != System.Windows.FontWeights.Normal;
                            
                            bool tb_textWrapping = tmpChild.TextWrapping == System.Windows.TextWrapping.Wrap;
                        }
                        else if (child.GetType() == typeof(RichTextBox))
                        {
                            RichTextBox tmpChild = child as RichTextBox;
                            tb_left = Canvas.GetLeft(tmpChild);
                            tb_top = Canvas.GetTop(tmpChild);
                            tb_width = tmpChild.DesiredSize.Width;
                            tb_height = tmpChild.DesiredSize.Height;
                            tb_text = MainCore.GetRichTextBoxText(tmpChild);
                            tb_fontSize = (float)(pageHeight * (tmpChild.FontSize / realCanvasHeight));
                            tb_fontFamily = tmpChild.FontFamily.Source;
                            tb_isItalic = tmpChild.FontStyle == System.Windows.FontStyles.Italic;
                            tb_isBold = tmpChild.FontWeight != System.Windows.FontWeights.Normal;
                        }
                    }

                    tb_text = tb_text.Replace("\r", "");

                    int foundCol = GetColumnOfLeft(pageType, ref columns, tb_left, tb_width);
                    // A column-1 element ends the pending line. While the pending line contains
                    // the same label the footer writes, compared in lower case, column-1 elements
                    // are neither flushed nor appended, so their text is left out.
                    if (foundCol == 1 && !currentText.ToLower().Contains("example ledger"))
                    {
                        // Non-empty pending text becomes a new paragraph styled from the last
                        // element added to it. The font name is the exception: it comes from the
                        // element that triggered the flush.
                        if (currentText != "" && currentText != "noAdd")
                        {
                            wrdRng.InsertParagraphAfter();
                            wrdRng.SetRange(wrdRng.End, wrdRng.End);
                            wrdRng.Text = currentText;
                            wrdRng.Font.Name = tb_fontFamily;
                            wrdRng.Font.Size = currentFontSize;
                            wrdRng.Font.Bold = currentBold ? 1 : 0;
                            wrdRng.Italic = currentItalic ? 1 : 0;

                            // Lines containing "s:a" or "summa" in any case get an empty paragraph
                            // after them.
                            if (currentText.ToLower().Contains("s:a") || currentText.ToLower().Contains("summa"))
                            {
                                wrdRng.InsertParagraphAfter();
                                wrdRng.SetRange(wrdRng.End, wrdRng.End);
                                wrdRng.Text = "";
                                wrdRng.Font.Size = currentFontSize;
                            }
                        }
                        else if (currentText != "noAdd")
                        {
                            // Empty pending text, left by a flush or a Rectangle, becomes a line
                            // break with 12-point spacing.
                            wrdRng.Paragraphs.LineSpacing = 12;
                            wrdRng.SetRange(wrdRng.End, wrdRng.End);
                            wrdRng.Text = "\n";
                        }
                        // The column-1 element's text starts the next pending line.
                        currentText = tb_text;
                    }
                    // After the first element the sentinel is replaced, so later column-1 elements
                    // can flush.
                    if (currentText == "noAdd") currentText = "";
                    if (foundCol != 1)
                    {
                        // Adds one tab per column step from the last element's column. Example:
                        // last column 1 and this column 3 give two tabs. Moving left, or staying
                        // in the same column, adds no tab.
                        for (int f = currentColumn; f < foundCol; f++)
                            currentText += "\t";
                        currentText += tb_text;
                    }

                    // Keeps the style of the most recent element, which a flush applies to the
                    // whole line.
                    currentFontSize = tb_fontSize;
                    currentBold = tb_isBold;
                    currentItalic = tb_isItalic;
                    currentColumn = foundCol;
                    wrdRng.Paragraphs.LineSpacing = 12;
                }
                // Flushes whatever remains at the end of the page.
                if (currentText != "" && currentText != "noAdd")
                {
                    wrdRng.InsertParagraphAfter();
                    wrdRng.SetRange(wrdRng.End, wrdRng.End);
                    wrdRng.Text = currentText;
                    wrdRng.Font.Size = currentFontSize;
                    wrdRng.Font.Bold = currentBold ? 1 : 0;
                    wrdRng.Italic = currentItalic ? 1 : 0;
                }
                currentText = "";

                // A break of the default type, a page break, separates pages; none follows the
                // last page.
                if (i < fixedDocument.Pages.Count - 1)
                {
                    wrdRng.SetRange(wrdRng.End, wrdRng.End);
                    object insBreak = System.Reflection.Missing.Value;
                    wrdRng.InsertBreak(ref insBreak);
                }
            }

            // The footer is typed into the current page footer through the selection: a fixed
            // label, a tab, today's short date, a tab, then PAGE and NUMPAGES fields, so Word
            // shows the page number followed by the total in parentheses.
            oDoc.ActiveWindow.ActivePane.View.SeekView = Microsoft.Office.Interop.Word.WdSeekView.wdSeekCurrentPageFooter;
            oDoc.ActiveWindow.ActivePane.Selection.Paragraphs.Alignment = Word.WdParagraphAlignment.wdAlignParagraphLeft;

            oDoc.ActiveWindow.Selection.Font.Name = "Arial";
            oDoc.ActiveWindow.Selection.Font.Size = 10;

            oDoc.ActiveWindow.Selection.TypeText("Example Ledger 2013.5.107");
            oDoc.ActiveWindow.Selection.TypeText("\t");

            string today = DateTime.Now.ToShortDateString();
            oDoc.ActiveWindow.Selection.TypeText(today);
            oDoc.ActiveWindow.Selection.TypeText("\t");

            object field = Microsoft.Office.Interop.Word.WdFieldType.wdFieldPage;
            oDoc.ActiveWindow.Selection.Fields.Add(oDoc.ActiveWindow.Selection.Range, ref field, ref missing, ref missing);

            oDoc.ActiveWindow.Selection.TypeText(" ( ");

            object field2 = Microsoft.Office.Interop.Word.WdFieldType.wdFieldNumPages;
            oDoc.ActiveWindow.Selection.Fields.Add(oDoc.ActiveWindow.Selection.Range, ref field2, ref missing, ref missing);

            oDoc.ActiveWindow.Selection.TypeText(" ) ");

            // The progress dialog is closed here, before the document is saved.
            LoadingDlg.ForceClose();
            columns.Clear();


            LoadingDlg.SetCurrentElement(LoadingDlg.GetNumberOfElements());
            LoadingDlg.SetText("Skapar upp Word-dokumentet");


            LoadingDlg.SetCurrentElement(LoadingDlg.GetNumberOfElements());
            LoadingDlg.SetText("Konvertering klar, startar applikation");

            // Save doc
            object filePath = fileName + ".doc"; 

            // Saves as fileName with ".doc" appended, leaving the other SaveAs arguments to Word's
            // defaults. Word is then made visible with the document open.
            oDoc.SaveAs(ref filePath, ref missing, ref missing,
                    ref missing, ref missing, ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref missing, ref missing);

            // Open Doc
            oWord.Visible = true;

        }
        /// <summary>
        /// Clears all tab stops of the given paragraph format.
        /// </summary>
        private void SetUpTabs(ref Microsoft.Office.Interop.Word._Application oWord, Microsoft.Office.Interop.Word.ParagraphFormat tab, string tmpPageType, List<double> tmpColumns)
        {
            tab.TabStops.ClearAll();
        }


        // First step in creating a Excel Document which displays UIElements
        public void Export(FixedDocument fixedDocument, string fileName)
        {
            // Opens the progress dialog with one step per page; it is updated per page and closed
            // after the file is written and opened.
            LoadingDlg.Open(fixedDocument.Pages.Count, true, "Utskrift");
            LoadingDlg.SetText("Konverterar sidor");


            // Create new Excel Document
            ExcelPackage excelPackage = new ExcelPackage();

            // Sets the workbook properties: a fixed author, and a title taken from the file name
            // without its extension.
            excelPackage.Workbook.Properties.Author = "Example Software";
            excelPackage.Workbook.Properties.Title = System.IO.Path.GetFileNameWithoutExtension(fileName);



            List<double> columns = null;
            string prevPageType = null;


            // Create new page for each page in fixed document
            for (int i = 0; i < fixedDocument.Pages.Count; i++)
            {
                // Target sheet width and height that column widths and row heights are scaled to,
                // in Excel's own units: character widths for columns and points for rows.
                double defaultWidth = 87;
                double defaultHeight = 750;

                LoadingDlg.SetCurrentElement(i);
                LoadingDlg.SetText("Konverterar sida " + (i + 1).ToString());

                // Cancelling stops before anything is written to fileName.
                if (LoadingDlg.Cancel)
                    return;

                FixedPage pageChild = fixedDocument.Pages[i].Child;
                Canvas canvas = pageChild.Children[0] as Canvas;

                // PreviewDialog.IsPageHorizontal decides the orientation; landscape pages get a
                // wider, shorter target and landscape printing.
                bool isHorizontal = PreviewDialog.IsPageHorizontal(canvas);
                if (isHorizontal)
                {
                    defaultWidth = 130;
                    defaultHeight = 500;
                }


                string pageType = "";
                if (canvas.Tag != null && canvas.Tag.ToString() != "") pageType = canvas.Tag.ToString();

                if (pageType != prevPageType || pageType.Contains("Worksheet"))
                {
                    if(columns != null)
                        columns.Clear();
                    columns = GetLogicalColumnsOfPage(pageType, canvas);
                }

                // Rows are looked up for every page; the result is null for pages without stored
                // rows.
                List<double> rows = GetSavedRows(pageType, canvas);

                prevPageType = pageType;


                MeasureElements(canvas);

                double realCanvasWidth = 0;
                double realCanvasHeight = 0;
                GetRealCanvasDimensions(ref realCanvasWidth, ref realCanvasHeight, canvas, ref columns, pageType);

                // Sheet names must be unique within a workbook. The first sheet gets a word label
                // and each later one its 1-based page number.
                string sheetName = "";
                if (i == 0)
                    sheetName = "Sida 1";
                else
                    sheetName = (i + 1).ToString();
                ExcelWorksheet excelWorksheet = excelPackage.Workbook.Worksheets.Add(sheetName);
                excelWorksheet.PrinterSettings.FitToHeight = 0;
                excelWorksheet.PrinterSettings.FitToWidth = 0;
                excelWorksheet.PrinterSettings.PaperSize = ePaperSize.A4;

                if (isHorizontal)
                    excelWorksheet.PrinterSettings.Orientation = eOrientation.Landscape;

                // Example: a column of 100 on a real width of 485 with a default width of 87
                // becomes about 17.9.
                for (int c = 0; c < columns.Count; c++)
                {
                    double width = defaultWidth * (columns[c] / realCanvasWidth);
                    excelWorksheet.Column(c + 1).Width = width;
                }

                CreateExcelElements(canvas, defaultHeight, realCanvasHeight, pageType, ref columns, ref rows, ref excelWorksheet);
            }

            columns.Clear();

            LoadingDlg.SetCurrentElement(LoadingDlg.GetNumberOfElements());
            LoadingDlg.SetText("Skapar upp excel dokumentet");

            // The whole package is written in one call, and any existing file at fileName is
            // overwritten.
            File.WriteAllBytes(fileName, excelPackage.GetAsByteArray());

            LoadingDlg.SetCurrentElement(LoadingDlg.GetNumberOfElements());
            LoadingDlg.SetText("Konvertering klar, startar applikation");

            try
            {
                // Opens the file with the application the shell associates with it. Any failure to
                // start it is ignored, and the file stays saved.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(fileName));
            }
            catch
            {
            }


            LoadingDlg.ForceClose();
        }

        // Clears, loads and saves data from/to debug file
        private class WorksheetInfoManager
        {
            /// <summary>
            /// One entry per form number. ToggleWorksheetDebugInfo adds to it, Save prunes and
            /// writes it, and Load rebuilds it.
            /// </summary>
            public List<WorksheetInfo> WorksheetInfoObjects = new List<WorksheetInfo>();

            /// <summary>
            /// Reads the file on construction, so the exporter's manager holds the saved grid as
            /// soon as the singleton exists.
            /// </summary>
            public WorksheetInfoManager()
            {
                Load();
            }
            /// <summary>
            /// Empties the columns of each page, the page list of each worksheet, and then the
            /// worksheet list.
            /// </summary>
            public void Clear()
            {
                for (int c = 0; c < WorksheetInfoObjects.Count; c++)
                {
                    for (int r = 0; r < WorksheetInfoObjects[c].pages.Count; r++)
                    {
                        WorksheetInfoObjects[c].pages[r].columns.Clear();
                    }
                    WorksheetInfoObjects[c].pages.Clear();
                }
                WorksheetInfoObjects.Clear();
            }

            /// <summary>
            /// Parses lines of the forms "new Worksheet-&lt;form&gt;", "new Page-&lt;page&gt;",
            /// "new Column-&lt;left&gt;" and "new Row-&lt;top&gt;", as Save writes them, taking the
            /// value after the first '-'. Column and Row lines attach to the latest Page line of
            /// the latest Worksheet.
            /// </summary>
            public void Load()
            {
                Clear();

                string filePath = WinSkattMain.Instance.ApplicationPath + "\\Resources\\Textfiles\\ExcelWorksheetColumns.txt";
                if (File.Exists(filePath))
                {
                    // The file is read as ISO-8859-1.
                    StreamReader reader = new StreamReader(filePath, Encoding.GetEncoding("ISO-8859-1"));

                    string currentProcessingLine = reader.ReadLine();
                    while (!reader.EndOfStream)
                    {
                        if (currentProcessingLine.Contains("new Worksheet"))
                        {
                            string[] split = currentProcessingLine.Split('-');
                            long formNo = long.Parse(split[1]);

                            WorksheetInfo.InfoPage currentPage = null;

                            WorksheetInfo newWorksheet = new WorksheetInfo();
                            newWorksheet.formNo = formNo;
                            WorksheetInfoObjects.Add(newWorksheet);

                            currentProcessingLine = reader.ReadLine();
                            // The inner loop runs until the next worksheet header or the end of
                            // the stream. The header line it stops on is handled by the outer loop
                            // without being read again.
                            while (!currentProcessingLine.Contains("new Worksheet") && !reader.EndOfStream)
                            {
                                if (currentProcessingLine.Contains("new Page"))
                                {
                                    split = currentProcessingLine.Split('-');
                                    long pageNo = long.Parse(split[1]);

                                    currentPage = new WorksheetInfo.InfoPage();
                                    currentPage.pageNo = pageNo;
                                    newWorksheet.pages.Add(currentPage);
                                }
                                else if (currentProcessingLine.Contains("new Column"))
                                {
                                    split = currentProcessingLine.Split('-');
                                    double left = double.Parse(split[1]);
                                    currentPage.columns.Add(left);
                                }
                                else if (currentProcessingLine.Contains("new Row"))
                                {
                                    split = currentProcessingLine.Split('-');
                                    double top = double.Parse(split[1]);
                                    currentPage.rows.Add(top);
                                }

                                currentProcessingLine = reader.ReadLine();
                            }
                        }
                    }
                    reader.Close();
                }
            }
            /// <summary>
            /// Overwrites the file with the current entries after pruning the empty ones.
            /// </summary>
            public void Save()
            {
                string filePath = WinSkattMain.Instance.ApplicationPath + "\\Resources\\Textfiles\\ExcelWorksheetColumns.txt";
                StreamWriter writer = new StreamWriter(filePath);

                // Clear data that contains no columns or rows, this data is considered uneccisary
                for (int c = 0; c < WorksheetInfoObjects.Count; c++)
                {
                    for (int r = 0; r < WorksheetInfoObjects[c].pages.Count; r++)
                    {
                        if (WorksheetInfoObjects[c].pages[r].columns.Count == 0 && WorksheetInfoObjects[c].pages[r].rows.Count == 0)
                        {
                            // r-- makes the loop re-check the index that the next page moved into
                            // after RemoveAt; c-- does the same for worksheets below.
                            WorksheetInfoObjects[c].pages.RemoveAt(r--);
                        }
                    }
                    if (WorksheetInfoObjects[c].pages.Count == 0)
                    {
                        WorksheetInfoObjects.RemoveAt(c--);
                    }
                }

                for (int c = 0; c < WorksheetInfoObjects.Count; c++)
                {
                    // Values are written with the default ToString of long and double, which is
                    // what Load parses back.
                    writer.WriteLine("new Worksheet-" + WorksheetInfoObjects[c].formNo);
                    for (int c2 = 0; c2 < WorksheetInfoObjects[c].pages.Count; c2++)
                    {
                        writer.WriteLine("new Page-" + WorksheetInfoObjects[c].pages[c2].pageNo);

                        for (int r = 0; r < WorksheetInfoObjects[c].pages[c2].columns.Count; r++)
                        {
                            writer.WriteLine("new Column-" + WorksheetInfoObjects[c].pages[c2].columns[r]);
                        }
                        for (int r = 0; r < WorksheetInfoObjects[c].pages[c2].rows.Count; r++)
                        {
                            writer.WriteLine("new Row-" + WorksheetInfoObjects[c].pages[c2].rows[r]);
                        }

                    }
                }
                // The trailing empty line means the last data line is not the final line of the
                // file, so Load's loops, which stop once the reader reaches end of stream, still
                // process it.
                writer.WriteLine("");
                writer.Close();
            }

            /// <summary>
            /// Returns row heights for the form and page: the stored absolute tops converted to
            /// differences, or null when no page matches or it has no rows. Walking from the end
            /// keeps each subtraction working on an unconverted value. Example: tops [40, 100]
            /// become [40, 60].
            /// </summary>
            public List<double> GetRows(long formNo, long pageNo)
            {
                for (int c = 0; c < WorksheetInfoObjects.Count; c++)
                {
                    for (int c2 = 0; c2 < WorksheetInfoObjects[c].pages.Count; c2++)
                    {
                        if (formNo == WorksheetInfoObjects[c].formNo
                            && pageNo == WorksheetInfoObjects[c].pages[c2].pageNo)
                        {
                            List<double> returnValue = new List<double>();
                            for(int r = 0; r < WorksheetInfoObjects[c].pages[c2].rows.Count; r++)
                            {
                                returnValue.Add(WorksheetInfoObjects[c].pages[c2].rows[r]);
                            }
                            for (int r = returnValue.Count - 1; r > 0; r--)
                            {
                               
                                returnValue[r] = returnValue[r] - returnValue[r - 1];
                            }
                            if (returnValue.Count == 0)
                                return null;
                            return returnValue;
                       
                            
                        }
                    }
                }
                return null;
            }
            /// <summary>
            /// Column counterpart of GetRows: lefts [100, 250, 400] become widths [100, 150, 150].
            /// A new list is returned, so callers can add to it without touching the stored
            /// positions.
            /// </summary>
            public List<double> GetColumns(long formNo, long pageNo)
            {
                for (int c = 0; c < WorksheetInfoObjects.Count; c++)
                {
                    for (int c2 = 0; c2 < WorksheetInfoObjects[c].pages.Count; c2++)
                    {
                        if (formNo == WorksheetInfoObjects[c].formNo
                            && pageNo == WorksheetInfoObjects[c].pages[c2].pageNo)
                        {
                            List<double> returnValue = new List<double>();
                            for (int r = 0; r < WorksheetInfoObjects[c].pages[c2].columns.Count; r++)
                            {
                                returnValue.Add(WorksheetInfoObjects[c].pages[c2].columns[r]);
                            }
                            for (int r = returnValue.Count - 1; r > 0; r--)
                            {

                                returnValue[r] = returnValue[r] - returnValue[r - 1];
                            }
                            if (returnValue.Count == 0)
                                return null;
                            return returnValue;


                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// Stored grid of one form: its form number, -1 until set, and its pages.
            /// </summary>
            public class WorksheetInfo
            {
                public long formNo = -1L;
                public List<InfoPage> pages = new List<InfoPage>();

                /// <summary>
                /// Line positions of one page in canvas units, ascending as
                /// ToggleWorksheetDebugInfo stores them; pageNo stays -1 until set.
                /// </summary>
                public class InfoPage
                {
                    public long pageNo = -1L;
                    public List<double> rows = new List<double>();
                    public List<double> columns = new List<double>();
                }
            }
        }

        /// <summary>
        /// Created with the exporter and shared by the editor and both exports; its constructor
        /// reads the file.
        /// </summary>
        WorksheetInfoManager WorksheetInfo_Manager = new WorksheetInfoManager();
    }
}
