/*
 * Builds the footer items of a print preview page and turns the page's layout objects into WPF
 * elements that can be measured and placed on a Canvas. The three footer builders share one
 * pageNumberInfo object: each sets its position and alignment, then appends version, date and free
 * text items to headerDataList. Every footer item gets a forced Y position, so it keeps a fixed
 * spot below the content area. CreateUIElement maps a Text, ImageObject, Column, Separator or
 * Carrier to a TextBlock, Image, Rectangle or List<object>, and puts the source object in the
 * element's Tag. GetElementSize and AddElementToCanvas read that Tag back, so they expect elements
 * built by CreateUIElement.
 */
using System;
using System.Collections.Generic;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using WinSkattMainClass;

namespace WinSkattDialogs {
    public partial class PreviewDialog : System.Windows.Window {

        public partial class DataInformation {

            #region Sidfot
            /// <summary>
            /// Builds the standard footer: the page number at the right, the version at the left
            /// and today's date in the middle. HorizontalPage picks the landscape page sizes.
            /// The footer is placed below the content limit, at the page height minus the offset
            /// plus 15.
            /// </summary>
            private void SetDefaultFooter() {

      
                
                // Landscape and portrait build the same three items and differ only in the page
                // size and offset properties they read.
                if(HorizontalPage){
                    pageNumberInfo.Width = 50;
                    // The page number's right edge sits 25 units inside the right content margin.
                    // For example, with HorizontalPageSizeX 1122 and HorizontalPageXOffset 50,
                    // PosX is 1122 - 50 - 25 - 50 = 997.
                    pageNumberInfo.PosX = HorizontalPageSizeX - HorizontalPageXOffset - 25 - pageNumberInfo.Width;
                    pageNumberInfo.ForceSetPosY = HorizontalPageSizeY - HorizontalPageYOffset + 15;
                    pageNumberInfo.TextAlignment = TextAlignment.Right;
                    pageNumberInfo.UserData = "IgnoreForHeaderStyle";

                    Text info1 = new Text();
                    info1.Content = "BL Skatt 2013.5.107";
                    // PosX is added to rather than assigned, so the version lands 10 units right
                    // of whatever PosX a new Text starts with.
                    info1.PosX += 10;
                    // The version and the date share the page number's row, because all three take
                    // the same forced Y.
                    info1.ForceSetPosY = pageNumberInfo.ForceSetPosY;
                    info1.UserData = "IgnoreForHeaderStyle";
                    info1.Width = 200;
                    // Footer items go into headerDataList, the same list that holds the header
                    // items.
                    headerDataList.Add(info1);

                    Text info2 = new Text();
                    info2.Content = DateTime.Today.ToShortDateString();
                    // Half the content width is added to the starting PosX, so the date's left
                    // edge, not its centre, falls at mid-page. With HorizontalPageSizeX 1122 and
                    // offset 50 that adds (1122 - 100) * 0.5 = 511.
                    info2.PosX += (HorizontalPageSizeX - HorizontalPageXOffset * 2) * 0.5;
                    info2.ForceSetPosY = pageNumberInfo.ForceSetPosY;
                    info2.UserData = "IgnoreForHeaderStyle";
                    info2.Width = 200;
                    
                    headerDataList.Add(info2);
                }else{
                    pageNumberInfo.Width = 50;
                    // Portrait uses the same formula as landscape: with PageSizeX 794 and
                    // PageXOffset 50, PosX is 794 - 50 - 25 - 50 = 669.
                    pageNumberInfo.PosX = PageSizeX - PageXOffset - 25 - pageNumberInfo.Width;
                    pageNumberInfo.ForceSetPosY = PageSizeY - PageYOffset + 15;
                    pageNumberInfo.TextAlignment = TextAlignment.Right;
                    pageNumberInfo.UserData = "IgnoreForHeaderStyle";

                    Text info1 = new Text();
                    info1.Content = "BL Skatt 2013.5.107";
                    info1.PosX += 10;
                    info1.ForceSetPosY = pageNumberInfo.ForceSetPosY;
                    info1.UserData = "IgnoreForHeaderStyle";
                    info1.Width = 200;
                    headerDataList.Add(info1);

                    Text info2 = new Text();
                    info2.Content = DateTime.Today.ToShortDateString();
                    info2.PosX += (PageSizeX - PageXOffset * 2) * 0.5;
                    info2.ForceSetPosY = pageNumberInfo.ForceSetPosY;
                    info2.UserData = "IgnoreForHeaderStyle";
                    info2.Width = 200;
                    
                    headerDataList.Add(info2);
                }
            }

            /// <summary>
            /// Builds a footer of up to three user text lines stacked 15 units apart in a centred
            /// 262.5 wide box, with optional version and date/time on the right. Only the portrait
            /// sizes PageSizeX and PageSizeY are read here; HorizontalPage is not consulted.
            /// pageNumberInfo must already exist, because its position is written before anything
            /// else.
            /// </summary>
            private void SetFooterWithTextOnly(WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables footNoteVariables) {
                
                Text text = null;

                pageNumberInfo.Width = 50;
                // Unlike the default footer, the page number is flush with the right content
                // margin, with no 25 unit gap.
                pageNumberInfo.PosX = PageSizeX - PageXOffset - pageNumberInfo.Width;
                // The page number sits 30 units below the content limit. That makes room above it
                // for the first two text lines at -30 and -15.
                pageNumberInfo.ForceSetPosY = PageSizeY - PageYOffset + 30;
                pageNumberInfo.TextAlignment = TextAlignment.Right;
                pageNumberInfo.UserData = "IgnoreForHeaderStyle";

                text = new Text();
                text.Content = footNoteVariables.text1;
                // 131.25 is half of the 262.5 box width, so the box is centred on a point half the
                // content width from the starting PosX. With PageSizeX 794 and PageXOffset 50:
                // (794 - 100) * 0.5 - 131.25 = 215.75 is added.
                text.PosX += (PageSizeX - PageXOffset * 2) * 0.5 - 131.25;
                // text1 is the top line, level with the content limit itself (PageSizeY -
                // PageYOffset).
                text.ForceSetPosY = pageNumberInfo.ForceSetPosY - 30;
                text.UserData = "IgnoreForHeaderStyle";
                text.Width = 262.5;

                // The three checks map the footer setting onto WPF alignment. A value that matches
                // none of them leaves the Text's own default alignment in place. The same three
                // checks are repeated for each line below.
                if(footNoteVariables.alignment == WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.Hogerstall){
                    text.TextAlignment = TextAlignment.Right;
                }

                if(footNoteVariables.alignment == WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.Vansterstall){
                    text.TextAlignment = TextAlignment.Left;
                }

                if(footNoteVariables.alignment == WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.CenterStall){
                    text.TextAlignment = TextAlignment.Center;
                }

                headerDataList.Add(text);

                text = new Text();
                text.Content = footNoteVariables.text2;
                text.PosX += (PageSizeX - PageXOffset * 2) * 0.5 - 131.25;
                // text2 is the middle line, 15 units above the page number.
                text.ForceSetPosY = pageNumberInfo.ForceSetPosY - 15;
                text.UserData = "IgnoreForHeaderStyle";
                text.Width = 262.5;
                if(footNoteVariables.alignment == WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.Hogerstall){
                    text.TextAlignment = TextAlignment.Right;
                }
                if(footNoteVariables.alignment == WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.Vansterstall){
                    text.TextAlignment = TextAlignment.Left;
                }
                if(footNoteVariables.alignment == WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.CenterStall){
                    text.TextAlignment = TextAlignment.Center;
                }
                headerDataList.Add(text);

                text = new Text();
                text.Content = footNoteVariables.text3;
                text.PosX += (PageSizeX - PageXOffset * 2) * 0.5 - 131.25;
                // text3 is the bottom line and shares the page number's row.
                text.ForceSetPosY = pageNumberInfo.ForceSetPosY;
                text.UserData = "IgnoreForHeaderStyle";
                text.Width = 262.5;
                
                if(footNoteVariables.alignment == WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.Hogerstall){
                    text.TextAlignment = TextAlignment.Right;
                }
                if(footNoteVariables.alignment == WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.Vansterstall){
                    text.TextAlignment = TextAlignment.Left;
                }
                if(footNoteVariables.alignment == WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.CenterStall){
                    text.TextAlignment = TextAlignment.Center;
                }
                headerDataList.Add(text);

                // The version line is added only when showVersion is set, and it is placed just
                // left of the page number.
                if (footNoteVariables.showVersion) {
                    text = new Text();
                    text.Width = 130;
                    text.Content = "BL Skatt 2013.5.107";
                    text.ForceSetPosY = pageNumberInfo.ForceSetPosY;
                    text.UserData = "IgnoreForHeaderStyle";
                    text.TextAlignment = TextAlignment.Right;
                    // The version is right-aligned and shares the page number's row. It ends
                    // where the page number begins, so the two do not overlap.
                    text.PosX = PageSizeX - PageXOffset - pageNumberInfo.Width - text.Width;
                    headerDataList.Add(text);
                }
                // A date/time item is created only if at least one of the two flags is set, so the
                // if/else chain below always assigns Content.
                if (footNoteVariables.showDate || footNoteVariables.showClock) {
                    text = new Text();
                    // The date/time goes one row above the page number, level with text2, and its
                    // right edge is at the right content margin.
                    text.ForceSetPosY = pageNumberInfo.ForceSetPosY - 15;
                    text.UserData = "IgnoreForHeaderStyle";
                    text.Width = 100;
                    text.TextAlignment = TextAlignment.Right;
                    text.PosX = PageSizeX - PageXOffset - text.Width;

                    if (footNoteVariables.showDate && footNoteVariables.showClock) {
                        // The date comes from ToShortDateString and the time from
                        // ToShortTimeString, so both follow the current culture's short formats.
                        text.Content = DateTime.Today.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
                    } else if (footNoteVariables.showDate) {
                        text.Content = DateTime.Today.ToShortDateString();
                    } else if (footNoteVariables.showClock) {
                        text.Content = DateTime.Now.ToShortTimeString();
                    }

                    headerDataList.Add(text);
                }
            }

            /// <summary>
            /// Builds a footer with an optional logo, three centred text lines and optional version
            /// and date/time. The page number sits 15 units below the content limit, and the text
            /// lines run from the limit down to 30 units below it. Like the text-only variant, it
            /// uses only the portrait page sizes.
            /// </summary>
            private void SetFooterWithLogo(WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables footNoteVariables) {
                
                Text text = null;

                pageNumberInfo.Width = 50;
                pageNumberInfo.PosX = PageSizeX - PageXOffset - pageNumberInfo.Width;
                pageNumberInfo.ForceSetPosY = PageSizeY - PageYOffset + 15;
                pageNumberInfo.TextAlignment = TextAlignment.Right;
                pageNumberInfo.UserData = "IgnoreForHeaderStyle";

                // The logo's top edge is at the content limit. Its PosX is never set, so it keeps
                // the ImageObject's starting X.
                ImageObject logo = new ImageObject();
                logo.FileName = footNoteVariables.logoPath;
                logo.ForceSetPosY = PageSizeY - PageYOffset;
                logo.UserData = "IgnoreForHeaderStyle";
                // MaxSizeY caps the logo height at 50, which is close to the 45 units the three
                // text rows take below the limit.
                logo.MaxSizeY = 50;
                logo.ValidateImage();

                // The logo is added only after validation passes. The text lines are added in any
                // case, so a missing or unreadable logo file still leaves a text footer.
                if (logo.IsValid()) {
                    headerDataList.Add(logo);
                }

                text = new Text();
                text.Content = footNoteVariables.text1;
                text.PosX += (PageSizeX - PageXOffset * 2) * 0.5 - 131.25;
                // In this layout the three lines sit at -15, 0 and +15 from the page number's row,
                // which puts text1 level with the logo's top.
                text.ForceSetPosY = pageNumberInfo.ForceSetPosY - 15;
                text.UserData = "IgnoreForHeaderStyle";
                text.Width = 262.5;

                if (footNoteVariables.alignment == WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.Hogerstall) {
                    text.TextAlignment = TextAlignment.Right;
                }
                if (footNoteVariables.alignment == WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.Vansterstall) {
                    text.TextAlignment = TextAlignment.Left;
                }
                if (footNoteVariables.alignment == WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.CenterStall) {
                    text.TextAlignment = TextAlignment.Center;
                }
                headerDataList.Add(text);

                text = new Text();
                text.Content = footNoteVariables.text2;
                text.PosX += (PageSizeX - PageXOffset * 2) * 0.5 - 131.25;
                text.ForceSetPosY = pageNumberInfo.ForceSetPosY;
                text.UserData = "IgnoreForHeaderStyle";
                text.Width = 262.5;

                if (footNoteVariables.alignment == WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.Hogerstall) {
                    text.TextAlignment = TextAlignment.Right;
                }
                if (footNoteVariables.alignment == WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.Vansterstall) {
                    text.TextAlignment = TextAlignment.Left;
                }
                if (footNoteVariables.alignment == WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.CenterStall) {
                    text.TextAlignment = TextAlignment.Center;
                }
                headerDataList.Add(text);

                text = new Text();
                text.Content = footNoteVariables.text3;
                text.PosX += (PageSizeX - PageXOffset * 2) * 0.5 - 131.25;
                // text3 falls one row below the page number, 30 units under the content limit.
                text.ForceSetPosY = pageNumberInfo.ForceSetPosY + 15;
                text.UserData = "IgnoreForHeaderStyle";
                text.Width = 262.5;

                if (footNoteVariables.alignment == WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.Hogerstall) {
                    text.TextAlignment = TextAlignment.Right;
                }
                if (footNoteVariables.alignment == WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.Vansterstall) {
                    text.TextAlignment = TextAlignment.Left;
                }
                if (footNoteVariables.alignment == WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables.TextAlignment.CenterStall) {
                    text.TextAlignment = TextAlignment.Center;
                }
                headerDataList.Add(text);

                // Here the version is flush with the right margin, on the row below the page
                // number (level with text3), rather than beside it as in the text-only footer.
                if (footNoteVariables.showVersion) {
                    text = new Text();
                    text.Width = 130;
                    text.TextAlignment = TextAlignment.Right;
                    text.Content = "BL Skatt 2013.5.107";
                    text.PosX = PageSizeX - PageXOffset - text.Width;
                    text.ForceSetPosY = pageNumberInfo.ForceSetPosY + 15;
                    text.UserData = "IgnoreForHeaderStyle";
                    headerDataList.Add(text);
                }
                if (footNoteVariables.showDate || footNoteVariables.showClock) {
                    text = new Text();
                    text.Width = 100;
                    text.TextAlignment = TextAlignment.Right;
                    text.PosX = PageSizeX - PageXOffset - text.Width;
                    // The date/time shares text1's row at the content limit, right-aligned against
                    // the right margin above the page number.
                    text.ForceSetPosY = pageNumberInfo.ForceSetPosY - 15;
                    text.UserData = "IgnoreForHeaderStyle";
                
                    if (footNoteVariables.showDate && footNoteVariables.showClock) {
                        text.Content = DateTime.Today.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
                    } else if (footNoteVariables.showDate) {
                        text.Content = DateTime.Today.ToShortDateString();
                    } else if (footNoteVariables.showClock) {
                        text.Content = DateTime.Now.ToShortTimeString();
                    }

                    headerDataList.Add(text);
                }
            }

            /// <summary>
            /// Tells whether the current report name is one of a fixed set of ten report
            /// identifiers. The match is exact and case-sensitive, and any other value, null
            /// included, falls to default and returns false.
            /// </summary>
            private bool IsSkatteberakingReport() {
                switch (report) {
                    case "Aktiebolag_skriv_ut":
                    case "Aktiebolag_skriv_utNY":
                    case "Fysiker_Utskrift_kund":
                    case "Fysiker_Utskrift_Komplett":
                    case "FysikerNY_Utskrift_Komplett":
                    case "FysikerNY_Utskrift_kund":
                    case "HB_skriv_ut":
                    case "HB_skriv_utNY":
                    case "Stiftelse_skriv_ut":
                    case "Stiftelse_skriv_utNY":
                        return true;
                    default:
                        return false;
                }
            }

            #endregion

            /// <summary>
            /// Empties both element lists and drops the built document and the page number item.
            /// The footer builders write into pageNumberInfo, so it has to be assigned again before
            /// they run after a Clear.
            /// </summary>
            public void Clear() {
                dataList.Clear();
                headerDataList.Clear();
                fixedDocument = null;
                pageNumberInfo = null;
            }

            /// <summary>
            /// Places a UI element from CreateUIElement on the canvas. X comes from the source
            /// object's PosX; Y is the source's ForceSetPosY when set, otherwise yValue. Types are
            /// compared exactly, so subclasses are not matched, and an element of any other type is
            /// silently skipped. A null UIElement would fail on GetType.
            /// </summary>
            public static void AddElementToCanvas(object UIElement, Canvas canvas, double yValue) {

                if (UIElement.GetType() == typeof(System.Windows.Controls.TextBlock)) {
                    System.Windows.Controls.TextBlock TextBlock = UIElement as System.Windows.Controls.TextBlock;;
                    canvas.Children.Add(TextBlock);
                    // The Tag must hold the Text that CreateUIElement stored; any other Tag makes
                    // textObject null and the PosX read fails.
                    Text textObject = TextBlock.Tag as Text;
                    Canvas.SetLeft(TextBlock, textObject.PosX);
                    // A forced Y (used by every footer item) overrides the running yValue, so that
                    // item stays put whatever row the caller is filling.
                    if (textObject.ForceSetPosY != null) {
                        Canvas.SetTop(TextBlock, (double)textObject.ForceSetPosY);
                    } else {
                        Canvas.SetTop(TextBlock, yValue);
                    }

                    return;
                }else if (UIElement.GetType() == typeof(List<object>)) {

                    // A list comes from a Column or Carrier. Each child is placed with the same
                    // yValue, so the children of one list share a row unless they force their own
                    // Y.
                    List<object> list = UIElement as List<object>;
                    for (int i = 0; i < list.Count; i++) {
                        AddElementToCanvas(list[i], canvas,yValue);
                    }
                    return;

                }else if (UIElement.GetType() == typeof(System.Windows.Shapes.Rectangle)) {

                        System.Windows.Shapes.Rectangle rectangel = UIElement as System.Windows.Shapes.Rectangle;
                        canvas.Children.Add(rectangel);
                        // Rectangles are separators, and their Tag must hold the Separator they
                        // were built from.
                        Separator separator = rectangel.Tag as Separator;
                        Canvas.SetLeft(rectangel, separator.PosX);
                        
                        if (separator.ForceSetPosY != null) {
                            Canvas.SetTop(rectangel, (double)separator.ForceSetPosY);
                        } else {
                            Canvas.SetTop(rectangel, yValue);
                        }
                
                        return;
                   
                }else if(UIElement.GetType() == typeof(System.Windows.Controls.Image)){
                    // Images are placed the same way, using PosX and the forced Y from the
                    // ImageObject in the Tag.
                    Image image = UIElement as Image;
                    canvas.Children.Add(image);
                    ImageObject imageObject = image.Tag as ImageObject;
                    Canvas.SetLeft(image, imageObject.PosX);
                    if (imageObject.ForceSetPosY != null) {
                       Canvas.SetTop(image, (double)imageObject.ForceSetPosY);
                    } else {
                       Canvas.SetTop(image, yValue);
                    }
                }
            }

            /// <summary>
            /// Measures without forcing, so a Text with a DefaultSize returns that stored size.
            /// </summary>
            public Size GetElementSize(object UIElement, Canvas canvasToCalculateOn) {
                return GetElementSize(UIElement,canvasToCalculateOn ,false);
            }

            /// <summary>
            /// Returns the size an element needs. A null element gives 0 by 0, and an unhandled
            /// type also gives 0 by 0.
            /// </summary>
            public Size GetElementSize(object UIElement, Canvas canvasToCalculateOn, bool forceCalculate) {

                if (UIElement == null) {
                    return new System.Windows.Size(0,0);
                }

                if (UIElement.GetType() == typeof(System.Windows.Controls.TextBlock)) {
                        Size? calculatedSize = null;

                        System.Windows.Controls.TextBlock TextBlock = UIElement as System.Windows.Controls.TextBlock;
                        Text textObject = TextBlock.Tag as Text;



                        // A stored DefaultSize skips the layout pass unless forceCalculate is set.
                        if (textObject.DefaultSize.HasValue && !forceCalculate) {
                            calculatedSize = textObject.DefaultSize;
                        } else {
                            // WPF measures an element only as part of a visual tree, so the text
                            // block is briefly added to the scratch canvas. Adding an element that
                            // already has a parent panel throws, so the text block must be free
                            // when measured this way.
                            canvasToCalculateOn.Children.Add(TextBlock);
                            TextBlock.UpdateLayout();
                            // The infinite constraint lets the text take its natural size; the
                            // fixed Width set in CreateUIElement still bounds the width, so
                            // wrapping decides the height.
                            TextBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                            calculatedSize = TextBlock.DesiredSize;
                            // All of the canvas's children are removed, not just this one, so the
                            // canvas passed in must be used only for measuring.
                            canvasToCalculateOn.Children.Clear();
                        }
                        return (Size)calculatedSize;
                    
                }else if (UIElement.GetType() == typeof(List<object>)) {
               
                    
                    // A list's size is the largest child width and the largest child height, not
                    // their sum, matching AddElementToCanvas, which puts all children on one row.
                    // For example, children of 40x15 and 100x30 give 100x30.
                    List<object> list = UIElement as List<object>;
                    Size size = new System.Windows.Size(0,0);
                    for (int i = 0; i < list.Count; i++) {
                        // The recursive call uses the two-argument overload, so forceCalculate is
                        // not passed on to the children.
                        Size newSize = GetElementSize(list[i], canvasToCalculateOn);
                        if (newSize.Height > size.Height) {
                            size.Height = newSize.Height;
                        }
                        if (newSize.Width > size.Width) {
                            size.Width = newSize.Width;
                        }
                    }
                    return size;

                }else if (UIElement.GetType() == typeof(System.Windows.Shapes.Rectangle)) {

                        System.Windows.Shapes.Rectangle rectangel = UIElement as System.Windows.Shapes.Rectangle;
                        // A separator adds only its height; its width is reported as 0, so it
                        // never widens a row.
                        return new System.Windows.Size(0, rectangel.Height);                                                                    
                }
                else if (UIElement.GetType() == typeof(System.Windows.Controls.Image)) {

                    System.Windows.Controls.Image image = UIElement as System.Windows.Controls.Image;
                    // An image reports the Width and Height copied from its ImageObject in
                    // CreateUIElement.
                    return new System.Windows.Size(image.Width, image.Height);
                }
                return new Size(0,0);
            }

            /// <summary>
            /// True when an element starting at y with the given height would reach past the bottom
            /// limit. That limit is the page height minus the maximum bottom offset and the user
            /// offset. For example, a limit of 1122 - 100 - 0 = 1022 makes y 1000 with height 30
            /// outside (1030 &gt; 1022). An element ending exactly on the limit still fits.
            /// </summary>
            private bool IsElementOutsidePage(double y, double height) {
                if (HorizontalPage) {
                    return y + height > HorizontalPageSizeY - HorizontalPageMaximumYOffset - UserYOffset;
                } else {
                    return y + height > PageSizeY - PageMaximumYOffset - UserYOffset;
                }
            }

            /// <summary>
            /// Builds the WPF counterpart of a layout object and stores the object in the new
            /// element's Tag, which the size and placement methods rely on. Types are matched
            /// exactly. Anything unhandled, including a subclass, returns null, and a null element
            /// throws on GetType.
            /// </summary>
            public object CreateUIElement(object element) {
                    if (element.GetType() == typeof(Text)) {
                        Text textObject = element as Text; ;

                        // The default height is applied to the Text before its properties are
                        // copied into the text block.
                        PreviewDialogDefaultHeightManager.SetDefaultHeight(textObject);

                        System.Windows.Controls.TextBlock TextBlock = new System.Windows.Controls.TextBlock();
                        TextBlock.Tag = textObject; ;
                        TextBlock.Background = null;
                        TextBlock.Text = textObject.Content;
                        TextBlock.FontSize = textObject.FontSize;
                        TextBlock.Width = textObject.Width;
                        TextBlock.Foreground = textObject.Foreground;
                        TextBlock.FontFamily = new FontFamily(textObject.FontName);
                        TextBlock.TextDecorations = textObject.TextDecoration;
                        TextBlock.FontStyle = textObject.FontStyle;
                        TextBlock.FontWeight = textObject.FontWeight;
                        TextBlock.TextWrapping = textObject.TextWrapping;
                        TextBlock.HorizontalAlignment = textObject.HorizontalAlignment;
                        TextBlock.VerticalAlignment = textObject.VerticalAlignment;
                        TextBlock.TextAlignment = textObject.TextAlignment;
                        // Every occurrence of the marker is removed, and the whole block becomes
                        // bold; there is no bolding of just part of the text.
                        if (TextBlock.Text.Contains("<bold>")) {
                            TextBlock.Text = TextBlock.Text.Replace("<bold>", "");
                            TextBlock.FontWeight = FontWeights.Bold;
                        }
                        // Text that does not fit the fixed width is cut with an ellipsis instead
                        // of spilling outside its box.
                        TextBlock.TextTrimming = TextTrimming.CharacterEllipsis;

                        return TextBlock;
                    } else if (element.GetType() == typeof(ImageObject)) {
                        ImageObject imageObject = element as ImageObject;
                        System.Windows.Controls.Image image = new System.Windows.Controls.Image();
                        image.Tag = imageObject;

                        // The file name is turned into an image source through the WPF converter,
                        // which reads it as a path or URI string.
                        var imageSourceConverter = new ImageSourceConverter();
                        ImageSource imageSource = imageSourceConverter.ConvertFromString(imageObject.FileName) as ImageSource;

                        image.Source = imageSource;
                        image.Height = imageObject.Height;
                        image.Width = imageObject.Width;
                        return image;

                    } else if (element.GetType() == typeof(Column)) {

                        // A column becomes a list holding one converted element per child, in
                        // order. A nested Column stays a nested list, which AddElementToCanvas and
                        // GetElementSize handle by recursion.
                        Column column = element as Column;
                        List<object> list = new List<object>();

                        for (int i = 0; i < column.Elements.Count; i++) {
                            object uiElement = CreateUIElement(column.Elements[i]);
                            list.Add(uiElement);
                        }

                        return list;

                    } else if (element.GetType() == typeof(Separator)) {
                        Separator separator = element as Separator;
                      
                        // A separator becomes a rectangle of its own size filled with its
                        // background brush.
                        return new System.Windows.Shapes.Rectangle() { Tag = separator, Height = separator.Height, Width = separator.Width, Fill = separator.Background };

                    } else if (element.GetType() == typeof(Carrier)) {

                        // Unlike a column, a carrier splices a child's list into its own list,
                        // flattening one level. For example, a carrier holding a Text and a
                        // two-text Column yields a flat list of three text blocks.
                        Carrier carrier = element as Carrier;
                        System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();

                        for (int i = 0; i < carrier.Elements.Count; i++) {
                            object uiElement = CreateUIElement(carrier.Elements[i]);
                            // A child that converts to null fails here on GetType, so every
                            // carrier child must be one of the handled types.
                            if (uiElement.GetType() == typeof(List<object>)) {
                                List<object> listToAdd = uiElement as List<object>;
                                for (int k = 0; k < listToAdd.Count; k++) {
                                    list.Add(listToAdd[k]);
                                }
                            } else {
                                list.Add(uiElement);
                            }
                        }

                        return list;

                    }
                    // Unknown types return null. AddElementToCanvas and the Carrier branch call
                    // GetType on the result, so a null fails there, while GetElementSize returns 0
                    // by 0 for it.
                    return null;
               
            }
        }       


    }
}
