/*
 * Turns form pages into a printable WPF FixedDocument. For each selected page it loads a Canvas
 * template from the main window's resources, keyed by worksheet name and page number. It moves the
 * template's children onto a fresh canvas and walks the element tree to fill controls from the
 * page's field values, restyle them for print and apply the chosen ColorFormat.
 * CreateDocumentWithPages is the entry point: it stores the window in static state that
 * CreateVisual and CreateFixedPage read, so it must run before them. Each page passes through
 * CreatePageContent, CreateFixedPage and CreateVisual and is tagged with a PrintPageInfo. An
 * optional debug mode overlays a label on each data control.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

using CoreFormModel;
using Page = CoreFormModel.Page;

using CoreInfo;

using CoreSharedResources;
using CoreSharedResources.Dialogs;

using ActiproSoftware.Windows.Controls.Calendar;

using CoreCommonTypes;

namespace CorePrintEngine
{
    /// <summary>
    /// Holds only static state shared by all calls: the window used for template lookup, the
    /// optional hook instance and two flags passed from the element walk back to CreateVisual.
    /// Concurrent document builds would share that state.
    /// </summary>
    public class WPFContent
    {
        /// <summary>
        /// When set, its virtual SetupForPrint runs on each freshly loaded template canvas before
        /// the children are moved. A subclass overriding that hook can change the canvas at that
        /// point.
        /// </summary>
        protected static WPFContent instance = null;
        /// <summary>
        /// Chooses how GetAdjustedColor rewrites brushes. Color leaves them as they are, Grayscale
        /// averages the RGB channels, and OnlyBlackOrWhite forces black or white depending on the
        /// element type.
        /// </summary>
        public enum ColorFormat { Grayscale, OnlyBlackOrWhite, Color };
        /// <summary>
        /// CreateFixedPage stores one of these as the Tag of every FixedPage it builds, so code
        /// that consumes the document can read per-page print settings without the form model.
        /// </summary>
        public class PrintPageInfo
        {
            private long formNo;
            /// <summary>
            /// Set by CreateFixedPage to true exactly when the owning form reports four pages; any
            /// other page count gives false.
            /// </summary>
            private bool isA3;
            /// <summary>
            /// Copied unchanged from the isFortryckt argument of CreateDocumentWithPages, so all
            /// pages of one document share the same value.
            /// </summary>
            private bool isFortryckt;
            /// <summary>
            /// One-based position of the page inside its form, as computed by GetPageNo or as j +
            /// 1, not the raw Page.PageNo from the model.
            /// </summary>
            private long pageNo;

            public PrintPageInfo() { }


            public bool IsA3
            {
                get { return isA3; }
                set { isA3 = value; }
            }
            public bool IsFortryckt
            {
                get { return isFortryckt; }
                set { isFortryckt = value; }
            }

            public long PageNo
            {
                get { return pageNo; }
                set { pageNo = value; }
            }
            public long FormNo
            {
                get { return formNo; }
                set { formNo = value; }
            }
        }
        /// <summary>
        /// Reads an image file's pixel dimensions and, if needed, scales them down to a height cap.
        /// CreateVisual_CreateElement uses it to size a logo before it is assigned to an Image
        /// element.
        /// </summary>
        public class ImageObject
        {
            public string FileName = "";
            /// <summary>
            /// Stays false until ValidateImage finds an existing file that converts to an
            /// ImageSource. Each failing call resets it to false.
            /// </summary>
            private bool isValid = false;
            public bool IgnoreHeightOnCalculations = false;
            public double Width = 0.0;
            public double Height = 0.0;
            /// <summary>
            /// Height limit used by ValidateImage. The default is 600; the logo path sets it to 50
            /// before validating.
            /// </summary>
            public double MaxSizeY = 600.0;

            public ImageObject() { }

            /// <summary>
            /// On failure it returns early and leaves Width and Height as they were. On success it
            /// overwrites both with the image's size in device-independent units and then scales
            /// them by the same factor if the height exceeds MaxSizeY. Width is never capped on its
            /// own.
            /// </summary>
            public void ValidateImage()
            {
                ImageSource imgSource = null;
                // An empty FileName short-circuits before the file-system check, so it is treated
                // the same as a missing file.
                if (FileName.Length > 0 && System.IO.File.Exists(FileName) == true)
                {
                    imgSource = new ImageSourceConverter().ConvertFromString(FileName) as ImageSource;
                    if (imgSource != null)
                    { isValid = true; }
                    else
                    {
                        isValid = false;
                        return;
                    }
                }
                else
                {
                    isValid = false;
                    return;
                }

                // ImageSource.Width and Height are in device-independent units, which is what the
                // Image element's Width and Height expect.
                Width = imgSource.Width;
                Height = imgSource.Height;

                //Scale the image down to at most MaxSizeY in height
                if (Height > MaxSizeY)
                {
                    // Both sides use the same factor, so the aspect ratio is kept. Example: a 300
                    // x 150 image with MaxSizeY 50 gives a factor of 1/3 and ends at 100 x 50. A
                    // 40-unit-high image is left unscaled.
                    double MultValue = MaxSizeY / Height;
                    Width *= MultValue; ;
                    Height *= MultValue;
                }
            }

            /// <summary>
            /// Reflects only the most recent ValidateImage call, and is false if ValidateImage was
            /// never called.
            /// </summary>
            public bool IsValid()
            {
                return isValid;
            }
        }

        private static string contentDir;
        /// <summary>
        /// Assigned by each CreateDocumentWithPages overload. CreateVisual and CreateFixedPage call
        /// FindResource on it, so calling them before a document build fails with a null reference.
        /// </summary>
        private static Window mainWindow;
        /// <summary>
        /// Both flags are set together while a "Z2" text box is processed. CreateVisual reads and
        /// clears them after its element walk, so they only affect the page being built.
        /// </summary>
        private static bool hideKontobenamning = false;
        private static bool hideLinjeKontobenamning = false;

        //Public methods
        public WPFContent() { }

        public static void SetContentDir(string ContentDir)
        {
            contentDir = ContentDir;
        }

        /// <summary>
        /// Extension point that does nothing here. CreateVisual calls it through the static
        /// instance with the newly loaded template canvas and its page, while the children are
        /// still in the template canvas.
        /// </summary>
        public virtual void SetupForPrint(Canvas canvas, Page page)
        {
        }

        /// <summary>
        /// Builds one page's visual. It loads the page template and moves its children onto a new
        /// canvas. It then fills and restyles them through CreateVisual_CreateElement and, if
        /// asked, adds debug labels. Last, it applies the hide request raised by a "Z2" text box.
        /// The returned canvas has the template's size.
        /// </summary>
        public static Canvas CreateVisual(long formNo, Page page, long pageNo, ColorFormat colorFormat, bool isDebugInfoRequired = false, bool isFetstil = false, bool isKursiv = false, int textSize = 0, string logotyp = "")
        {
            // Resource key is the worksheet name, an underscore and the one-based page number. For
            // example, worksheet name W and page 2 gives the key "W_2". A missing key makes
            // FindResource throw.
            String resName = ApplicationInfo.FormInfo.GetWorksheetName(formNo) + "_" + pageNo;
            ControlTemplate template = mainWindow.FindResource(resName) as ControlTemplate;
            long FieldNo = page.GetFirstFieldNo();
            Field f = page.GetField(FieldNo);

            // LoadContent creates a new copy of the template's visual tree on every call, so the
            // edits below never touch the shared template.
            Canvas c = template.LoadContent() as Canvas;


            if (instance != null)
            { instance.SetupForPrint(c, page); }

            Canvas outCanvas = new Canvas();

            // A UIElement can have only one visual parent, so each child is removed from the
            // template canvas before it is added to the new one. Always taking index 0 drains the
            // collection and keeps the original z-order.
            while (c.Children.Count != 0)
            {
                UIElement ue = c.Children[0];
                c.Children.RemoveAt(0);
                outCanvas.Children.Add(ue);
            }
            outCanvas.Width = c.Width;
            outCanvas.Height = c.Height;
            // Uses the raw page.PageNo, not the computed pageNo. For example, form 12 with PageNo
            // 12010 gives "Worksheet-12-12010".
            outCanvas.Tag = "Worksheet-" + formNo.ToString() + "-" + page.PageNo.ToString();
            // Layout is updated before the walk so that the moved elements have valid layout when
            // they are read and changed.
            outCanvas.UpdateLayout();

            // Starting from the Canvas lets the recursive walk reach every nested element and
            // apply fonts, colors and field values.
            CreateVisual_CreateElement(formNo, page, pageNo, outCanvas, colorFormat, isFetstil, isKursiv, textSize, logotyp);

            // Controls are collected into a list before any label is added, so the TextBlocks that
            // HandleDebugInfoObject inserts into the same canvas are not themselves collected. The
            // walk above has already run, so boxes it collapsed are skipped by the debug handler.
            if (isDebugInfoRequired == true)
            {
                List<object> objList = new List<object>();
                GetAllDebugInfoControls(outCanvas, ref objList);
                // The loop index is passed on and used only to give unique names to labels for "¤"
                // and "£" text blocks, which may have no name of their own.
                for (int i = 0; i < objList.Count; i++)
                { HandleDebugInfoObject(outCanvas, objList[i], i); }
                objList.Clear();
            }


            // Both elements are found by name through the template canvas. This step runs after
            // the walk because a "Z2" box sets the flags while it is being visited. Resetting both
            // flags keeps the next page from inheriting the request.
            if (hideKontobenamning == true && hideLinjeKontobenamning == true)
            {
                TextBlock kontobenamning = c.FindName("Kontobenamning") as TextBlock;
                Path linjeKontobenamning = c.FindName("LinjeKontobenamning") as Path;
                kontobenamning.Visibility = Visibility.Collapsed;
                linjeKontobenamning.Visibility = Visibility.Collapsed;

                hideKontobenamning = false;
                hideLinjeKontobenamning = false;
            }

            return outCanvas;
        }

        /// <summary>
        /// A null brush is returned as is, and Color mode returns the input brush unchanged.
        /// Matching uses the exact runtime type of the element passed as type, so subclasses of the
        /// listed types fall through to the brush-based rules.
        /// </summary>
        public static Brush GetAdjustedColor(Brush brush, ColorFormat colorFormat, object type)
        {
            if (brush == null)
            { return brush; }

            // OnlyBlackOrWhite mapping: Rectangle becomes white, Glyphs becomes black, and Path
            // becomes black only when its fill is opaque black. TextBox and TextBlock become
            // black. Any other solid brush becomes black if its RGB is zero and white otherwise.
            // Everything else becomes black.
            if (colorFormat == ColorFormat.OnlyBlackOrWhite)
            {
                if (type.GetType() == typeof(Rectangle))
                { return new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)); }
                else if (type.GetType() == typeof(Glyphs))
                { return new SolidColorBrush(Color.FromArgb(255, 0, 0, 0)); }
                else if (type.GetType() == typeof(Path))
                {
                    Path itemPath = type as Path;
                    Brush blackBrush = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    // Compares the string forms of the path's own Fill and opaque black. A fill
                    // such as #80000000 differs only in alpha but does not match, so it becomes
                    // white. A null Fill would throw here.
                    if (itemPath.Fill.ToString() != blackBrush.ToString())
                    {
                        return new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                    }
                    else // Black
                    {
                        return new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    }

                }
                else if (type.GetType() == typeof(TextBox) || type.GetType() == typeof(TextBlock))
                {
                    return new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                }
                else if (brush is SolidColorBrush)
                {
                    SolidColorBrush scBrush = brush as SolidColorBrush;
                    // Alpha is ignored, so fully transparent black (#00000000) is printed as
                    // opaque black.
                    bool IsOnlyBlack = true;
                    if (scBrush.Color.R != 0)
                    { IsOnlyBlack = false; }
                    if (scBrush.Color.G != 0)
                    { IsOnlyBlack = false; }
                    if (scBrush.Color.B != 0)
                    { IsOnlyBlack = false; }

                    if (IsOnlyBlack == true)
                    { return new SolidColorBrush(Color.FromArgb(255, 0, 0, 0)); }
                    else
                    { return new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)); }
                }
                else
                {
                    // if the type not is handled explicitly we want to print something anyway
                    return new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                }
            }
            else if (colorFormat == ColorFormat.Grayscale)
            {
                if (brush is SolidColorBrush)
                {
                    SolidColorBrush solidBrush = brush as SolidColorBrush;
                    // The sum fits in an int, and its third never exceeds 255. Example: R 200, G
                    // 100, B 0 gives 300 / 3 = 100, so the brush becomes gray (100, 100, 100).
                    // Gradient and other non-solid brushes become black.
                    int val = 0;
                    val += solidBrush.Color.R;
                    val += solidBrush.Color.G;
                    val += solidBrush.Color.B;
                    val = (byte)(val / 3);
                    return new SolidColorBrush(Color.FromArgb(255, (byte)val, (byte)val, (byte)val));

                }
                else
                {
                    return new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                }
            }

            // Only Color mode reaches this point, and it returns the original brush object.
            return brush;
        }

        /// <summary>
        /// Recursive dispatch on the exact runtime type. Containers (Canvas, Grid, StackPanel,
        /// TabControl, TabItem, Expander with Grid content) recurse into their children. Data
        /// controls load the field whose number is parsed from their Name and restyle themselves
        /// for print. Types not listed are left untouched.
        /// </summary>
        public static void CreateVisual_CreateElement(long formNo, Page page, long pageNo, object obj, ColorFormat colorFormat, bool isFetStil, bool isKursiv, int fontSizeModifier, string logotyp)
        {
            String[] name_split;
            Field formField;

            // An Expander tagged "ES" is collapsed, and its content is not visited. Otherwise, its
            // field number is the last underscore-separated segment of its Name.
            if (obj.GetType() == typeof(Expander)) //Underlagsön
            {
                Expander expander = obj as Expander;
                if (expander != null && expander.Tag!=null && expander.Tag.ToString() == "ES") // !!
                { expander.Visibility = System.Windows.Visibility.Collapsed; return; }

                name_split = expander.Name.Split('_');
                formField = page.GetField(long.Parse(name_split[name_split.Length - 1]));

                // Value is a nullable double, and comparing null with 1d gives false, so a missing
                // value leaves the expander closed. For example, 1 expands it, while 0 or null
                // keep it collapsed.
                if (formField.GetCurrent().Value == 1d)
                { expander.IsExpanded = true; }
                else
                { expander.IsExpanded = false; }


                expander.Focusable = false;
                expander.IsHitTestVisible = false;

                // Only Grid content is walked. A null Content throws here, and other content types
                // are left unchanged.
                if (expander.Content.GetType()==typeof(Grid))
                {
                    CreateVisual_CreateElement(formNo, page, pageNo, expander.Content, colorFormat, isFetStil, isKursiv, fontSizeModifier, logotyp);
                    return;
                }
            }
            else if (obj.GetType() == typeof(TabControl))
            {
                TabControl tabControl = obj as TabControl;
                // Walks Items rather than the visual tree, so every tab's content is processed,
                // not only the selected one.
                for (int i = 0; i < tabControl.Items.Count; i++)
                { CreateVisual_CreateElement(formNo, page, pageNo, tabControl.Items[i], colorFormat, isFetStil, isKursiv, fontSizeModifier, logotyp); }
                return;
            }
            else if (obj.GetType() == typeof(TabItem))
            {
                TabItem tabItem = obj as TabItem;
                if (tabItem.Content != null)
                {
                    CreateVisual_CreateElement(formNo, page, pageNo, tabItem.Content, colorFormat, isFetStil, isKursiv, fontSizeModifier, logotyp);
                    return;
                }
                else { return; }

            }
            else if (obj.GetType() == typeof(Canvas))
            {
                // Children are visited by index. Nothing in the walk adds or removes canvas
                // children, so the indices stay stable.
                Canvas cont = obj as Canvas;
                for (int i = 0; i < cont.Children.Count; i++)
                { CreateVisual_CreateElement(formNo, page, pageNo, cont.Children[i], colorFormat, isFetStil, isKursiv, fontSizeModifier, logotyp); }
                return;

            }
            else if (obj.GetType() == typeof(Grid))
            {
                Grid cont = obj as Grid;
                for (int i = 0; i < cont.Children.Count; i++)
                { CreateVisual_CreateElement(formNo, page, pageNo, cont.Children[i], colorFormat, isFetStil, isKursiv, fontSizeModifier, logotyp); }
                return;
            }
            else if (obj.GetType() == typeof(StackPanel))
            {
                StackPanel cont = obj as StackPanel;
                for (int i = 0; i < cont.Children.Count; i++)
                { CreateVisual_CreateElement(formNo, page, pageNo, cont.Children[i], colorFormat, isFetStil, isKursiv, fontSizeModifier, logotyp); }
                return;
            }
            else if (obj.GetType() == typeof(TextBox))
            {
                // Text boxes must have a non-null Tag, and a Name with at least four
                // underscore-separated parts whose fourth part is a field number. For example,
                // "a_b_c_120" reads field 120. Otherwise ToString, indexing or long.Parse throws.
                TextBox textBox = obj as TextBox;
                String txtBoxTag = textBox.Tag.ToString();
                name_split = textBox.Name.Split('_');

                textBox.Foreground = GetAdjustedColor(textBox.Foreground, colorFormat, obj);
                textBox.Focusable = false;
                textBox.IsHitTestVisible = false;

                // The field is looked up before the tag is checked, so even boxes that are about
                // to be hidden need a valid Name.
                formField = page.GetField(long.Parse(name_split[3]));

                // Any tag containing "S" collapses the box, but processing continues. For example,
                // "Z1_S1" is collapsed and still gets its text below, while "LS" and "FS" match no
                // later branch.
                if (txtBoxTag.Contains("S"))
                { textBox.Visibility = System.Windows.Visibility.Collapsed; }

                // Numeric tags. The box becomes transparent (alpha 0), the font is adjusted, the
                // value is formatted according to the tag, and the box is widened to the left when
                // the text would not fit.
                if (txtBoxTag == "L" || txtBoxTag == "LF" || txtBoxTag == "D" || txtBoxTag == "DD" || txtBoxTag == "F" || txtBoxTag == "FD")
                {
                    textBox.Background = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
                    textBox.BorderBrush = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));

                    double? value = formField.GetCurrent().Value;


                    // Rough width per character: 7 plus 1.75 per font-size step, plus 1 each for
                    // bold and italic. Example: a modifier of 2 with bold gives 7 + 3.5 + 1 =
                    // 11.5.
                    double baseCharWidth = 7.0 + (fontSizeModifier * 1.75);

                    // Height grows by the same amount as the font, and the top moves up by that
                    // amount, so the bottom edge stays where the template put it.
                    textBox.FontSize = textBox.FontSize + fontSizeModifier;
                    textBox.Height = textBox.Height + fontSizeModifier;
                    if (fontSizeModifier != 0)
                    { Canvas.SetTop(textBox, Canvas.GetTop(textBox) - fontSizeModifier); }

                    if (isFetStil == true)
                    {

                        textBox.FontWeight = System.Windows.FontWeights.Bold;
                        baseCharWidth += 1;
                    }

                    if (isKursiv == true)
                    {
                        textBox.FontStyle = System.Windows.FontStyles.Italic;
                        baseCharWidth += 1;
                    }

                    // Uses the raw value's string. A null nullable double gives an empty string,
                    // so its length is 0 and no widening happens.
                    double textLength = formField.GetCurrent().Value.ToString().Length;
                    double neededWidth = textLength * baseCharWidth;
                    double currentWidth = textBox.Width;
                    if (currentWidth < neededWidth)
                    {
                        // Only when the font size changes, the box grows and moves left by the
                        // extra width minus 6. Example: width 50, eight characters at 11.5 need
                        // 92, the extra is 42 and the left moves by 36, so the right edge ends 6
                        // units further right.
                        if (fontSizeModifier != 0)
                        {
                            textBox.Width = neededWidth;
                            double totalWidth = neededWidth - currentWidth;
                            Canvas.SetLeft(textBox, Canvas.GetLeft(textBox) - (totalWidth - 6.0));
                        }
                    }


                    if (txtBoxTag == "L" || txtBoxTag == "LF")
                    {
                        // "L" and "LF" show the value with no decimals and with thousand
                        // separators. Null shows an empty box.
                        textBox.Text = (value == null ? "" : FormatString.ThousandSeparator(FormatString.SetNoOfDecimals(formField.GetCurrent().Value.ToString(), 0)));
                    }
                    else if (txtBoxTag == "DD")
                    {
                        // "DD" always shows two decimals. String.Format uses the current culture,
                        // so the decimal separator follows it.
                        textBox.Text = (value == null ? "" : FormatString.ThousandSeparator(String.Format("{0:0.00}", formField.GetCurrent().Value)));
                    }
                    else if (txtBoxTag == "D")
                    {
                        // The fractional part is found by truncating through an int cast. Example:
                        // 12.5 leaves 0.5 and is shown as "12.50"; 12.0 leaves 0 and is shown with
                        // no decimals; -3.25 leaves -0.25 and gets two decimals.
                        double? number = null;
                        if (value != null)
                        {
                            number = value;
                            double wholePart = (int)number.Value;
                            number = number - wholePart;
                        }

                        if (value == null || number == 0)
                        {
                            textBox.Text = (value == null ? "" : FormatString.ThousandSeparator(FormatString.SetNoOfDecimals(formField.GetCurrent().Value.ToString(), 0)));
                        }
                        else
                        {
                            textBox.Text = FormatString.ThousandSeparator(String.Format("{0:0.00}", formField.GetCurrent().Value));
                        }
                    }
                    else if (txtBoxTag == "F")
                    {
                        double? number = null;
                        if (value != null)
                        {
                            number = value;
                            double wholePart = (int)number.Value;
                            number = number - wholePart;
                        }

                        if (value == null || number == 0)
                        {
                            textBox.Text = (value == null ? "" : FormatString.ThousandSeparator(FormatString.SetNoOfDecimals(formField.GetCurrent().Value.ToString(), 0)));
                        }

                        else
                        {
                            // For "F", a fractional part that FormatString.NoOfDecimals counts as
                            // one digit is padded to two decimals. Example: 3.5 becomes "3.50".
                            // Any other count shows the value's default string, for example 3.25
                            // stays "3.25".
                            int formatNoOfDecimals = FormatString.NoOfDecimals(number.ToString());

                            switch (formatNoOfDecimals)
                            {
                                case 1:
                                    textBox.Text = FormatString.ThousandSeparator(String.Format("{0:0.00}", formField.GetCurrent().Value));
                                    break;

                                default:
                                    textBox.Text = FormatString.ThousandSeparator(formField.GetCurrent().Value.ToString());
                                    break;
                            }
                        }
                    }
                    else if (txtBoxTag == "FD")
                    {
                        // "FD" always shows four decimals, for example 1.5 becomes "1.5000" before
                        // separators are added.
                        textBox.Text = (value == null ? "" : FormatString.ThousandSeparator(String.Format("{0:0.0000}", formField.GetCurrent().Value)));
                    }
                    else
                    {
                        textBox.Text = (value == null ? "" : FormatString.ThousandSeparator(formField.GetCurrent().Value.ToString()));
                    }


                    // A second check on the final text uses a flat 6 units per character, whatever
                    // the font modifier. Example: a 9-character text needs 54; with width 40 the
                    // extra is 14, the left moves by 4 and the right edge grows by 10.
                    textLength = textBox.Text.Length;
                    neededWidth = textLength * 6.0;
                    currentWidth = textBox.Width;

                    if (currentWidth < neededWidth)
                    {
                        textBox.Width = neededWidth;
                        Canvas.SetLeft(textBox, Canvas.GetLeft(textBox) - (neededWidth - currentWidth - 10.0));
                    }
                }
                else if (txtBoxTag == "X" || txtBoxTag == "CX" || txtBoxTag == "CXF" || txtBoxTag == "XF" || txtBoxTag == "P" || txtBoxTag == "A" || txtBoxTag == "Z1" || txtBoxTag == "Z1_S1" || txtBoxTag == "Z2")
                {
                    // Check-style boxes get a fixed 16 x 16 size and a 16-point font, shifted up
                    // 3.5 and left 2 to line up with the template.
                    if (txtBoxTag == "CX" || txtBoxTag == "CXF")
                    {
                        textBox.FontSize = 16.0;
                        textBox.Width = 16.0;
                        textBox.Height = 16.0;
                        Canvas.SetTop(textBox, Canvas.GetTop(textBox) - 3.5);
                        Canvas.SetLeft(textBox, Canvas.GetLeft(textBox) - 2.0);
                    }
                    else
                    {
                        // Same font-growth rule as the numeric branch, but the width estimate uses
                        // the field's Text. The box only widens when the font changes and wrapping
                        // is off, and its left edge stays put, so it grows to the right.
                        double baseCharWidth = 7.0 + (fontSizeModifier * 1.75);

                        textBox.FontSize += fontSizeModifier;
                        textBox.Height += fontSizeModifier;
                        if (fontSizeModifier != 0)
                        { Canvas.SetTop(textBox, Canvas.GetTop(textBox) - fontSizeModifier); }

                        if (isFetStil == true)
                        {

                            textBox.FontWeight = System.Windows.FontWeights.Bold;
                            baseCharWidth += 1;
                        }

                        if (isKursiv == true)
                        {
                            textBox.FontStyle = System.Windows.FontStyles.Italic;
                            baseCharWidth += 1;
                        }

                        double textLength = formField.GetCurrent().Text.Length;
                        double neededWidth = textLength * baseCharWidth;
                        double currentWidth = textBox.Width;

                        if (currentWidth < neededWidth)
                        {
                            if (fontSizeModifier != 0 && textBox.TextWrapping == TextWrapping.NoWrap)
                            {
                                textBox.Width = neededWidth;
                            }
                        }
                    }

                    // Only editable boxes are made transparent and one unit taller. Read-only
                    // boxes keep their template background and border.
                    if (textBox.IsReadOnly == false)
                    {
                        textBox.Background = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
                        textBox.BorderBrush = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
                        textBox.Height = textBox.Height + 1;
                    }

                    if (txtBoxTag == "A")
                    {
                        // "A" boxes pass the stored text through Date.DateWithHyphen. All other
                        // text tags copy the field's Text as is.
                        textBox.Text = CoreCommonTypes.Date.DateWithHyphen(formField.GetCurrent().Text.ToString());
                    }
                    else
                    {
                        textBox.Text = formField.GetCurrent().Text;
                    }

                    // A "Z2" box with more than four characters gets a fixed width and sets both
                    // static flags, so CreateVisual collapses the elements named Kontobenamning
                    // and LinjeKontobenamning after the walk.
                    if (txtBoxTag == "Z2" && textBox.Text.Length > 4)
                    {
                        //Force kontobenämning to be invisible.
                        textBox.Width = 326.096;

                        hideKontobenamning = true;
                        hideLinjeKontobenamning = true;
                    }
                }
                else if ((txtBoxTag == "XS" || txtBoxTag == "CXS") && textBox.IsReadOnly == false)
                {
                    textBox.Background = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
                    textBox.BorderBrush = new SolidColorBrush(Color.FromArgb(0, 255, 255, 255));
                }
                return;
            }
            else if (obj.GetType() == typeof(TextBlock))
            {
                // The foreground is adjusted before the visibility rules, so even blocks that end
                // up hidden get the print color. A null Tag is treated as an empty string.
                TextBlock textBlock = obj as TextBlock;

                textBlock.Foreground = GetAdjustedColor(textBlock.Foreground, colorFormat, obj);

                String txtBlockTag = "";
                if (textBlock.Tag != null)
                { txtBlockTag = textBlock.Tag.ToString(); }
                String txtBlockText = textBlock.Text;

                if (textBlock.Name == "Copyright")
                { textBlock.Visibility = System.Windows.Visibility.Visible; return; }
                else if (textBlock.Name.StartsWith("ScreenOnly") == true)
                { textBlock.Visibility = System.Windows.Visibility.Hidden; return; }
                else if (txtBlockTag == "XHS" || txtBlockTag == "{")
                { textBlock.Visibility = System.Windows.Visibility.Hidden; return; }
                else if (txtBlockTag == "¤")
                {
                    // The block's Text must be an integer, or int.Parse throws. Index 1 shows the
                    // program name. Index 4 shows the worksheet name without its first two
                    // characters, a hyphen and the page number; for example, "AB123" on page 2
                    // gives "123-2". Other indexes keep their text.
                    int txtConstantIndex = int.Parse(textBlock.Text);
                    switch (txtConstantIndex)
                    {
                        case 1://copyright
                            textBlock.Text = ApplicationInfo.PROGRAM_NAME;
                            textBlock.Visibility = System.Windows.Visibility.Visible;
                            break;
                        case 4://worksheet-name
                            textBlock.Text = ApplicationInfo.FormInfo.GetWorksheetName(formNo).Substring(2) + "-" + pageNo.ToString();
                            textBlock.Visibility = System.Windows.Visibility.Visible;
                            break;
                    }
                }
            }
            else if (obj.GetType() == typeof(CheckBox))
            {
                // Checked only when the field value is exactly 1, so null or any other number
                // leaves it unchecked. ApplyTemplate builds the control's visual tree so the check
                // mark exists when the page is rendered. A "CS" tag hides it afterwards.
                CheckBox chkBox = obj as CheckBox;
                String chkBoxTag = chkBox.Tag.ToString();

                name_split = chkBox.Name.Split('_');
                formField = page.GetField(long.Parse(name_split[3]));

                if (formField.GetCurrent().Value == 1d)
                { chkBox.IsChecked = true; }
                else
                { chkBox.IsChecked = false; }
                chkBox.Focusable = false;
                chkBox.IsHitTestVisible = false;
                chkBox.ApplyTemplate();

                if (chkBoxTag == "CS")
                { chkBox.Visibility = System.Windows.Visibility.Hidden; return; }
            }
            else if (obj.GetType() == typeof(RadioButton))
            {
                RadioButton radioBtn = obj as RadioButton;
                String radioBtnTag = radioBtn.Tag.ToString();


                name_split = radioBtn.Name.Split('_');
                formField = page.GetField(long.Parse(name_split[3]));

                // Selection depends on the field's Text being exactly "X", not on a numeric value.
                // For example, "x" or "1" leave it unselected.
                if (formField.GetCurrent().Text == "X")
                { radioBtn.IsChecked = true; }
                else
                { radioBtn.IsChecked = false; }

                radioBtn.Focusable = false;
                radioBtn.IsHitTestVisible = false;

                if (radioBtnTag == "RBS")
                { radioBtn.Visibility = System.Windows.Visibility.Hidden; return; }
            }
            else if (obj.GetType() == typeof(Button))
            {
                Button button = obj as Button;

                // Buttons are hidden on every printed page, whatever their tag or name.
                button.Visibility = System.Windows.Visibility.Hidden;

                return;
            }
            else if (obj.GetType() == typeof(RichTextBox))
            {
                RichTextBox rtxtBox = obj as RichTextBox;
                // The alpha is 0, so the border is invisible whatever its RGB.
                rtxtBox.BorderBrush = new SolidColorBrush(Color.FromArgb(0, 25, 255, 255));

                String txtBoxTag = rtxtBox.Tag.ToString();

                name_split = rtxtBox.Name.Split('_');
                formField = page.GetField(long.Parse(name_split[3]));

                rtxtBox.Focusable = false;
                rtxtBox.IsHitTestVisible = false;

                String testStr = "";
                testStr += '\n';
                // Text with line feeds is split into one paragraph per line, so "a\nb" gives two
                // paragraphs. Text without a line feed becomes a single paragraph. In both cases,
                // the document's existing blocks are replaced and LineHeight is set to 1.0.
                if (formField.GetCurrent().Text.Contains(testStr) == true)
                {
                    rtxtBox.Document.Blocks.Clear();



                    foreach (String str in formField.GetCurrent().Text.Split('\n'))
                    {
                        Paragraph paragraph = new Paragraph(new Run(str));
                        paragraph.LineHeight = 1.0;
                        rtxtBox.Document.Blocks.Add(paragraph);
                    }
                }
                else
                {
                    Paragraph paragraph = new Paragraph(new Run(formField.GetCurrent().Text));
                    paragraph.LineHeight = 1.0;
                    rtxtBox.Document.Blocks.Clear();
                    rtxtBox.Document.Blocks.Add(paragraph);
                }
                return;
            }
            else if (obj.GetType() == typeof(Path))
            {
                Path path = obj as Path;
                // The element named "path1" takes its fill from the sibling Rectangle named
                // "rectangle1" in the same parent Canvas, and that rectangle is then hidden. If no
                // such sibling exists, the path's fill is left unchanged. The parent must be a
                // Canvas, or the cast gives null and throws.
                if (path.Name == "path1")
                {
                    Brush selectedFormType = null;
                    Rectangle selectedFormTypeRect = null;
                    for (int pathIndex = 0; pathIndex < (path.Parent as Canvas).Children.Count; pathIndex++)
                    {
                        if (((path.Parent as Canvas).Children[pathIndex] as FrameworkElement).Name == "rectangle1") //rectangleArbetskort
                        {
                            selectedFormTypeRect = (path.Parent as Canvas).Children[pathIndex] as Rectangle;
                            break;
                        }
                    }
                    if (selectedFormTypeRect != null)
                    {
                        selectedFormType = selectedFormTypeRect.Fill;
                        selectedFormTypeRect.Visibility = System.Windows.Visibility.Hidden;
                    }

                    if (selectedFormType != null)
                    {
                        // Only Color mode copies the rectangle's fill; other modes paint the path
                        // white. Color mode leaves the rectangle's fill unchanged in its own
                        // branch, so the copied brush is the same whichever of the two elements is
                        // visited first.
                        if (colorFormat == ColorFormat.Color)
                        {
                            path.Fill = selectedFormType;
                        }
                        else
                        {
                            path.Fill = Brushes.White;
                        }

                    }
                }
                else
                {
                    // Other paths are recolored according to the format, and GetAdjustedColor
                    // reads the path's own Fill in black-and-white mode.
                    path.Fill = GetAdjustedColor(path.Fill, colorFormat, obj);
                }

                // This check runs after the fill has been set, so a "ScreenOnly" path is recolored
                // and then hidden.
                if (path.Tag != null && path.Tag.ToString() == "ScreenOnly")
                {
                    path.Visibility = System.Windows.Visibility.Hidden;
                    return;
                }
            }
            else if (obj.GetType() == typeof(Rectangle))
            {
                Rectangle rectangle = obj as Rectangle;
                // Rectangles other than "rectangle1" are only changed in black-and-white mode,
                // where they become white. "rectangle1" goes through GetAdjustedColor, which also
                // gives white in that mode and averages its color in grayscale.
                if (rectangle.Name != "rectangle1") //rectangleArbetskort
                {
                    if (colorFormat == ColorFormat.OnlyBlackOrWhite)
                    {
                        rectangle.Fill = Brushes.White;
                        return;
                    }
                }
                else
                {
                    rectangle.Fill = GetAdjustedColor(rectangle.Fill, colorFormat, obj);
                    return;
                }
            }
            else if (obj.GetType() == typeof(Glyphs))
            {
                Glyphs glyps = obj as Glyphs;
                glyps.Fill = GetAdjustedColor(glyps.Fill, colorFormat, obj);
                return;
            }
            else if (obj.GetType() == typeof(ComboBox))
            {
                ComboBox cmbBox = obj as ComboBox;
                name_split = cmbBox.Name.Split('_');
                formField = page.GetField(long.Parse(name_split[3]));
                // Shows the stored text directly. Any text containing "Välj" is cleared, so it
                // prints as empty.
                cmbBox.Text = formField.GetCurrent().Text.ToString();
                if (cmbBox.Text.Contains("Välj") == true)
                { cmbBox.Text = ""; }

                cmbBox.BorderBrush = null;
                cmbBox.Background = null;

                cmbBox.Focusable = false;
                cmbBox.IsHitTestVisible = false;
                // IsEditable lets the combo display a Text that matches none of its items. The
                // scroll-bar width resource is first removed from the combo's own resources,
                // because ResourceDictionary.Add throws on a key that already exists, and is then
                // added back as 0.
                cmbBox.IsEditable = true;
                double value = 0;
                cmbBox.Resources.Remove(System.Windows.SystemParameters.VerticalScrollBarWidthKey);
                cmbBox.Resources.Add(System.Windows.SystemParameters.VerticalScrollBarWidthKey, value);

                return;
            }
            else if (obj.GetType() == typeof(Image))
            {
                Image img = obj as Image;
                // Only named Image elements receive the logo, and only when a logo path is given.
                // A file that is missing or cannot be read leaves the element as the template
                // defines it.
                if (img.Name.Length > 0 && logotyp.Length>0)
                {
                    ImageObject imageObject = new ImageObject();
                    imageObject.FileName = logotyp;
                    // The 50-unit cap scales a 300 x 150 logo to 100 x 50. The file is loaded a
                    // second time below to build the Source.
                    imageObject.MaxSizeY = 50.0;
                    imageObject.ValidateImage();


                    if (imageObject.IsValid())
                    {

                        ImageSource imgSource = new ImageSourceConverter().ConvertFromString(imageObject.FileName) as ImageSource;
                        img.Source = imgSource;
                        img.Height = imageObject.Height;
                        img.Width = imageObject.Width;

                        // The logo moves 50 units down from its template position, and its left
                        // position is written back unchanged.
                        Canvas.SetTop(img, Canvas.GetTop(img) + 50);
                        Canvas.SetLeft(img, Canvas.GetLeft(img));
                    }
                }


            }

        }

        /// <summary>
        /// Renders each requested form found in the model's Formlist, in the order of the forms
        /// list. It renders up to the smaller of NoOfPages and PageList.Count. A requested form
        /// that is not in Formlist adds nothing. If the open progress dialog reports Cancel, the
        /// pages built so far are returned.
        /// </summary>
        public static FixedDocument CreateDocumentWithPages(FormModel model, Window applicationWindow, List<Form> forms, ColorFormat colorFormat, bool isDebugInfoRequired = false, bool skipLoadingDlg = false, bool isFortryckt = false, bool isFetstil = false, bool isKursiv = false, int textSize = 0, string logotyp = "")
        {
            mainWindow = applicationWindow;
            FixedDocument outFixedDocument = CreateFixedDocument();
            int loadingDlgCount = 0;

            for (int formNoIndex = 0; formNoIndex < forms.Count; formNoIndex++)
            {
                Boolean saveMe = false;
                for (int i = 0; i < model.Formlist.Count; i++)
                {
                    Form form = model.Formlist[i] as Form;
                    if (forms[formNoIndex] == form)
                    {
                        long noOfPages = form.NoOfPages;
                        Page page;
                        // Both bounds apply, so a form that claims more pages than PageList holds
                        // renders only the pages that exist.
                        for (int j = 0; j < noOfPages && j < form.PageList.Count; j++)
                        {
                            page = (Page)form.PageList[j];
                            long pageNo = GetPageNo(form.FormNo, page.PageNo);

                            PageContent pageContent = CreatePageContent(form.FormNo, page, pageNo, colorFormat, noOfPages, isDebugInfoRequired, isFortryckt, isFetstil, isKursiv, textSize, logotyp);
                            outFixedDocument.Pages.Add(pageContent);
                            saveMe = true;

                            if (skipLoadingDlg == false)
                            {
                                if (LoadingDlg.IsOpen() == true)
                                {
                                    // The counter counts pages across all forms, not per form, so
                                    // the dialog sees one running total.
                                    LoadingDlg.SetCurrentElement(loadingDlgCount = loadingDlgCount + 1);
                                    if (LoadingDlg.Cancel == true)
                                    { return outFixedDocument; }
                                }
                            }
                        }
                    }
                    // The scan stops after the first Formlist entry that produced a page. A
                    // matching form with zero pages leaves saveMe false, so the scan continues.
                    if (saveMe == true)
                    { break; }
                }
            }
            return outFixedDocument;
        }

        /// <summary>
        /// Page numbers are laid out as formNo * 1000 plus steps of 5. Example: form 12, PageNo
        /// 12010 gives offset 10 and 10 / 5 + 1 = 3; 12000 gives 1. Integer division truncates, so
        /// 12007 gives 2. A negative offset is only shifted, so 11998 gives -1.
        /// </summary>
        public static long GetPageNo(long aFormNo, long aPageNo)
        {
            long formNoPos = aFormNo * 1000;
            long pageNo = aPageNo - formNoPos;
            if (pageNo > 0)
            {
                pageNo = (pageNo / 5) + 1;
            }
            else { pageNo = pageNo + 1; }
            return pageNo;
        }

        /// <summary>
        /// Renders pages by matching page numbers. Each form is filtered by multNo, where 0 means
        /// every form. For each form, the page at formNo * 1000 + j * 5 is compared with each
        /// requested PageNo, and j + 1 is passed as the page number. The output follows the order
        /// of the pages list, and the scan does not stop at a match.
        /// </summary>
        public static FixedDocument CreateDocumentWithPages(FormModel model, Window applicationWindow, List<Page> pages, long multNo, ColorFormat colorFormat, bool isDebugInfoRequired = false, bool skipLoadingDlg = false, bool isFortryckt = false, bool isFetstil = false, bool isKursiv = false, int textSize = 0, string logotyp = "")
        {
            mainWindow = applicationWindow;
            FixedDocument outFixedDocument = CreateFixedDocument();
            int loadingDlgCount = 0;

            for (int pageIndex = 0; pageIndex < pages.Count; pageIndex++)
            {
                for (int i = 0; i < model.Formlist.Count; i++)
                {
                    Page page;
                    Form form = model.Formlist[i] as Form;
                    if (multNo == 0 || form.MultNo == multNo)
                    {
                        long noOfPages = form.NoOfPages;

                        for (int j = 0; j < noOfPages; j++)
                        {
                            // This mirrors GetPageNo in reverse. For example, form 12 with j = 2
                            // looks up page 12010, which prints as page 3.
                            page = form.GetPage(((form.FormNo * 1000) + (j * 5)));

                            if (pages[pageIndex].PageNo == page.PageNo)
                            {
                                PageContent pageContent = CreatePageContent(form.FormNo, page, j + 1, colorFormat, noOfPages, isDebugInfoRequired, isFortryckt, isFetstil, isKursiv, textSize, logotyp);
                                outFixedDocument.Pages.Add(pageContent);

                                if (skipLoadingDlg == false)
                                {
                                    if (LoadingDlg.IsOpen() == true)
                                    {
                                        LoadingDlg.SetCurrentElement(loadingDlgCount = loadingDlgCount + 1);
                                        if (LoadingDlg.Cancel == true)
                                        { return outFixedDocument; }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return outFixedDocument;
        }

        /// <summary>
        /// Sets the paginator's page size to 793.76 x 1122.56 device-independent units. Each
        /// FixedPage still takes its own width and height from its template.
        /// </summary>
        private static FixedDocument CreateFixedDocument()
        {
            // Create a FixedDocument
            FixedDocument fixedDoc = new FixedDocument();
            fixedDoc.DocumentPaginator.PageSize = new Size(793.76, 1122.56);
            return fixedDoc;
        }

        /// <summary>
        /// A PageContent takes its FixedPage through IAddChild.AddChild. The metadata and size are
        /// already set on the page before it is wrapped.
        /// </summary>
        private static PageContent CreatePageContent(long formNo, Page page, long pageNo, ColorFormat colorFormat, long noOfPages, bool isDebugInfoRequired = false, bool isFortryckt = false, bool isFetstil = false, bool isKursiv = false, int textSize = 0, string logotyp = "")
        {
            // Create a page containing the XPS content
            PageContent outPageContent = new PageContent();

            FixedPage fixedPage = CreateFixedPage(formNo, page, pageNo, colorFormat, noOfPages, isDebugInfoRequired, isFortryckt, isFetstil, isKursiv, textSize, logotyp);
            ((IAddChild)outPageContent).AddChild(fixedPage);
            return outPageContent;
        }

        /// <summary>
        /// CreateVisual builds the content, and the template is then loaded again only to read its
        /// declared size for the FixedPage. The template therefore has to exist both times.
        /// </summary>
        private static FixedPage CreateFixedPage(long formNo, Page page, long pageNo, ColorFormat colorFormat, long noOfPages, bool isDebugInfoRequired = false, bool isFortryckt = false, bool isFetstil = false, bool isKursiv = false, int textSize = 0, string logotyp = "")
        {
            FixedPage pageContent = new FixedPage();

            Canvas c;
            UIElement ue;

            ue = CreateVisual(formNo, page, pageNo, colorFormat, isDebugInfoRequired, isFetstil, isKursiv, textSize, logotyp);
            // The visual sits at the page origin, so canvas coordinates from the template map
            // directly onto the page.
            FixedPage.SetLeft(ue, 0);
            FixedPage.SetTop(ue, 0);

            String resName = ApplicationInfo.FormInfo.GetWorksheetName(formNo) + "_" + pageNo;
            c = (mainWindow.FindResource(resName) as ControlTemplate).LoadContent() as Canvas;

            double width = c.Width;
            double height = c.Height;

            pageContent.Width = width;
            pageContent.Height = height;

            pageContent.Children.Add(ue);

            // Attach print metadata to the page
            PrintPageInfo printPageInfo = new PrintPageInfo();
            printPageInfo.FormNo = formNo;
            printPageInfo.PageNo = pageNo;
            // Only a form with exactly four pages is marked IsA3. Three or five pages give false.
            printPageInfo.IsA3 = noOfPages == 4;
            printPageInfo.IsFortryckt = isFortryckt;
            pageContent.Tag = printPageInfo;

            return pageContent;
        }

        /// <summary>
        /// Finds the named part inside the picker's template. Before the template has been applied
        /// this returns null, and HandleDebugInfoObject would then fail reading its FontSize.
        /// </summary>
        private static TextBox DateTimePicker_GetTextBox(DateTimePicker dateTimePicker)
        {
            return dateTimePicker.Template.FindName("PART_EditableTextBox", dateTimePicker) as TextBox;
        }

        /// <summary>
        /// Collects leaf controls depth-first through the same container types as
        /// CreateVisual_CreateElement, plus ScrollViewer content. Matching uses exact types, except
        /// DataGrid, which also matches subclasses through "is". An Expander whose content is not a
        /// Grid adds nothing.
        /// </summary>
        private static void GetAllDebugInfoControls(object obj, ref List<object> objList)
        {
            if (obj == null)
            { return; }
            else if (obj.GetType() == typeof(TextBox) || obj.GetType() == typeof(RichTextBox) || obj.GetType() == typeof(CheckBox) || obj.GetType() == typeof(ComboBox) || obj.GetType() == typeof(Button) || obj.GetType() == typeof(DateTimePicker) || obj.GetType() == typeof(TextBlock) || obj is DataGrid)
            {
                objList.Add(obj);
            }
            else if (obj.GetType() == typeof(Expander))
            {
                Expander expander = obj as Expander;
                if (expander.Content.GetType() == typeof(Grid))
                { GetAllDebugInfoControls(expander.Content, ref objList); return; }
            }
            else if (obj.GetType() == typeof(TabControl))
            {
                TabControl ctrl = obj as TabControl;
                for (int i = 0; i < ctrl.Items.Count; i++)
                { GetAllDebugInfoControls((ctrl.Items[i]), ref objList); }
            }
            else if (obj.GetType() == typeof(TabItem))
            {
                TabItem ctrl = obj as TabItem;
                if (ctrl.Content != null)
                {
                    GetAllDebugInfoControls(ctrl.Content, ref objList); return;
                }
                else { return; }
            }
            else if (obj.GetType() == typeof(Canvas))
            {
                Canvas cntrl = obj as Canvas;
                for (int i = 0; i < cntrl.Children.Count; i++)
                { GetAllDebugInfoControls(cntrl.Children[i], ref objList); }
            }
            else if (obj.GetType() == typeof(Grid))
            {
                Grid cntrl = obj as Grid;
                for (int i = 0; i < cntrl.Children.Count; i++)
                { GetAllDebugInfoControls(cntrl.Children[i], ref objList); }
            }
            else if (obj.GetType() == typeof(StackPanel))
            {
                StackPanel cntrl = obj as StackPanel;
                for (int i = 0; i < cntrl.Children.Count; i++)
                { GetAllDebugInfoControls(cntrl.Children[i], ref objList); }
            }
            else if (obj.GetType() == typeof(ScrollViewer))
            {
                GetAllDebugInfoControls((obj as ScrollViewer).Content, ref objList);
            }
        }
        /// <summary>
        /// Replaces a control with a label built from the last segment of its name, its Tag and its
        /// Uid. The original is hidden or collapsed, and the label is placed at the control's
        /// Canvas position with the same font size. Controls that lack the required Tag or Name get
        /// no label and stay visible.
        /// </summary>
        private static void HandleDebugInfoObject(Canvas insertToCanvas, object obj, int index)
        {
            TextBlock textBlockDebug = null;
            String textBlockStr = "";
            String nameStr = "";
            Double fontSize = 0.0;

            if (obj.GetType() == typeof(TextBlock))
            {
                TextBlock actTextBlock = obj as TextBlock;
                // A TextBlock gets a label only if it has a Tag without braces and either starts
                // with a Hyperlink inline or has a "¤" or "£" tag. Only the hyperlink case hides
                // the original.
                if (actTextBlock.Tag == null || actTextBlock.Tag.ToString().Contains("{") == true || actTextBlock.Tag.ToString().Contains("}") == true)
                { return; }


                if (actTextBlock.Inlines != null && actTextBlock.Inlines.FirstInline != null && actTextBlock.Inlines.FirstInline is Hyperlink)
                {
                    Hyperlink hLink = (Hyperlink)actTextBlock.Inlines.FirstInline;

                    String[] name_split = actTextBlock.Name.Split('_');
                    textBlockStr = name_split[name_split.Length - 1] + " " + actTextBlock.Tag.ToString();
                    nameStr = "DebugObject" + actTextBlock.Name;
                    fontSize = actTextBlock.FontSize;
                    actTextBlock.Visibility = System.Windows.Visibility.Hidden;
                }
                else if (actTextBlock.Tag.ToString() == "¤" || actTextBlock.Tag.ToString() == "£")
                {
                    textBlockStr = actTextBlock.Text + " " + actTextBlock.Tag.ToString();
                    nameStr = "DebugObjectSpecificHidden" + index;
                    fontSize = actTextBlock.FontSize;
                }
                else { return; }
            }
            else if (obj.GetType() == typeof(TextBox))
            {
                TextBox actTextBox = obj as TextBox;

                // Boxes already collapsed by the "S" tag rule during the element walk are skipped
                // here and get no label.
                if (actTextBox.Tag == null)
                { return; }
                else if (actTextBox.Visibility == System.Windows.Visibility.Collapsed)
                { return; }

                String[] name_split = actTextBox.Name.Split('_');
                textBlockStr = name_split[name_split.Length - 1] + " " + actTextBox.Tag.ToString() + " " + actTextBox.Uid;

                nameStr = "DebugObject" + actTextBox.Name;
                fontSize = actTextBox.FontSize;
                actTextBox.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (obj is DataGrid)
            {
                DataGrid actTextBox = obj as DataGrid;

                // An unnamed DataGrid is skipped. Named ones are labelled by name and Uid, because
                // there is no field-number segment to read.
                if (actTextBox.Name == "")
                { return; }
                else if (actTextBox.Visibility == System.Windows.Visibility.Collapsed)
                { return; }

                textBlockStr = actTextBox.Name + " " + actTextBox.Uid;

                nameStr = "DebugObject" + actTextBox.Name;
                fontSize = actTextBox.FontSize;
                actTextBox.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (obj.GetType() == typeof(ActiproSoftware.Windows.Controls.Calendar.DateTimePicker))
            {
                DateTimePicker actTextBox = obj as DateTimePicker;
                TextBox txtBox = DateTimePicker_GetTextBox(actTextBox);

                String[] name_split = actTextBox.Name.Split('_');
                // The picker's Tag must be non-null, or ToString throws. Only the inner text box
                // is hidden, so the rest of the picker stays visible.
                textBlockStr = name_split[name_split.Length - 1] + " " + actTextBox.Tag.ToString() + " " + actTextBox.Uid;

                nameStr = "DebugObject" + actTextBox.Name;
                fontSize = txtBox.FontSize;
                txtBox.Visibility = System.Windows.Visibility.Hidden;

            }
            else if (obj.GetType() == typeof(RichTextBox))
            {
                RichTextBox actTextBox = obj as RichTextBox;

                String[] name_split = actTextBox.Name.Split('_');
                textBlockStr = name_split[name_split.Length - 1] + " " + (actTextBox.Tag == null ? "" : actTextBox.Tag).ToString() + " " + actTextBox.Uid;

                nameStr = "DebugObject" + actTextBox.Name;
                fontSize = actTextBox.FontSize;
                actTextBox.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (obj.GetType() == typeof(CheckBox))
            {
                CheckBox actTextBlock = obj as CheckBox;

                if (actTextBlock.Tag == null)
                { return; }

                String[] name_split = actTextBlock.Name.Split('_');
                textBlockStr = name_split[name_split.Length - 1] + " " + actTextBlock.Tag.ToString() + " " + actTextBlock.Uid;
                nameStr = "DebugObject" + actTextBlock.Name;
                fontSize = actTextBlock.FontSize;
                actTextBlock.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (obj.GetType() == typeof(ComboBox))
            {
                ComboBox actTextBlock = obj as ComboBox;

                if (actTextBlock.Tag == null)
                { return; }

                String[] name_split = actTextBlock.Name.Split('_');
                textBlockStr = name_split[name_split.Length - 1] + " " + actTextBlock.Tag.ToString() + " " + actTextBlock.Uid;
                nameStr = "DebugObject" + actTextBlock.Name;
                fontSize = actTextBlock.FontSize;
                actTextBlock.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (obj.GetType() == typeof(Button))
            {
                Button actButton = obj as Button;
                if (actButton.Tag == null)
                { return; }

                String[] name_split = actButton.Name.Split('_');
                textBlockStr = name_split[name_split.Length - 1] + " " + actButton.Tag.ToString() + " " + actButton.Uid;
                nameStr = "DebugObject" + actButton.Name;
                fontSize = actButton.FontSize;
                actButton.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            { return; }

            textBlockDebug = new TextBlock();

            // Label color follows the TextBox tag, so each numeric format can be told apart: "DD"
            // is green, "D" is dark green, the "L" family is blue, the "F" family is cyan and "FD"
            // is dark orange. Anything else is red.
            if (obj.GetType() == typeof(TextBox))
            {
                String txtBoxTag = (obj as TextBox).Tag == null ? "" : (obj as TextBox).Tag.ToString();
                if (txtBoxTag.ToString() == "DD")
                { textBlockDebug.Foreground = Brushes.Green; }
                else if (txtBoxTag.ToString() == "D")
                { textBlockDebug.Foreground = Brushes.DarkGreen; }
                else if (txtBoxTag.ToString() == "L")
                { textBlockDebug.Foreground = Brushes.Blue; }
                else if (txtBoxTag.ToString() == "LF")
                { textBlockDebug.Foreground = Brushes.Blue; }
                else if (txtBoxTag.ToString() == "LS")
                { textBlockDebug.Foreground = Brushes.Blue; }
                else if (txtBoxTag.ToString() == "F")
                { textBlockDebug.Foreground = Brushes.Cyan; }
                else if (txtBoxTag.ToString() == "FS")
                { textBlockDebug.Foreground = Brushes.Cyan; }
                else if (txtBoxTag.ToString() == "FD")
                { textBlockDebug.Foreground = Brushes.DarkOrange; }
                else
                { textBlockDebug.Foreground = Brushes.Red; }
            }
            else
            { textBlockDebug.Foreground = Brushes.Red; }

            // Overrides the default red with gray for constant text blocks tagged "¤" or "£".
            if (obj.GetType() == typeof(TextBlock))
            {
                String txtBoxTag = (obj as TextBlock).Tag == null ? "" : (obj as TextBlock).Tag.ToString();
                if (txtBoxTag.ToString() == "¤" || txtBoxTag.ToString() == "£")
                { textBlockDebug.Foreground = Brushes.Gray; }
            }

            if (obj.GetType() == typeof(TextBox))
            {
                TextBox txtBox = obj as TextBox;
                // When a box has text, the label carries a ScreenTip showing that text in the
                // box's font, and " *" is appended to mark labels that have a tip. The tip block's
                // Tag keeps its font size.
                if (txtBox.Text != null && txtBox.Text != "")
                {
                    ActiproSoftware.Windows.Controls.Ribbon.Controls.ScreenTip myScreenTip = new ActiproSoftware.Windows.Controls.Ribbon.Controls.ScreenTip();

                    TextBlock tipBlock = new TextBlock();
                    tipBlock.Text = txtBox.Text.ToString();
                    tipBlock.FontSize = txtBox.FontSize;
                    tipBlock.FontFamily = txtBox.FontFamily;
                    tipBlock.FontStretch = txtBox.FontStretch;
                    tipBlock.FontStyle = txtBox.FontStyle;
                    tipBlock.FontWeight = txtBox.FontWeight;
                    tipBlock.Foreground = txtBox.Foreground;

                    tipBlock.Tag = tipBlock.FontSize;

                    //Increase the size, would otherwise be to small

                    myScreenTip.Description = tipBlock;
                    myScreenTip.Width = myScreenTip.Width * (7.0 / 4.0);
                    textBlockDebug.ToolTip = myScreenTip;
                    textBlockStr += " *";
                }
            }


            textBlockDebug.Text = textBlockStr;
            textBlockDebug.Name = nameStr;
            textBlockDebug.FontSize = fontSize;

            // The label is added first and then positioned. If reading the control's Canvas.Left
            // or Canvas.Top throws, the label is removed again, so no unpositioned label remains.
            insertToCanvas.Children.Add(textBlockDebug);
            try
            {
                double left = Canvas.GetLeft(obj as UIElement);
                double top = Canvas.GetTop(obj as UIElement);
                Canvas.SetLeft(textBlockDebug, left);
                Canvas.SetTop(textBlockDebug, top);
            }
            catch { insertToCanvas.Children.Remove(textBlockDebug); }
        }
    }
}
