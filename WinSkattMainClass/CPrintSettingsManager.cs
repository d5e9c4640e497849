/*
 * Keeps print settings as string values under a per-user registry key and rewrites WPF
 * FixedDocuments to follow them before printing or preview. InitializeRegistry writes default
 * groups of values so that every Get method, which parses strings read back from the registry,
 * finds its keys; it must run before any getter. ApplySettings first runs the A3 pass, which packs
 * source pages two to a rotated A3 sheet when A3 printing is on and the first page is marked A3.
 * It then runs the margin pass, which for print jobs moves each page's content onto a fresh A4
 * page shifted by the stored millimetre margins. The nested holder classes each carry one group of
 * settings between the registry and callers.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using Microsoft.Win32;

using CoreUtilities;
using static CorePrintEngine.WPFContent;

using System.Windows.Xps.Packaging;
using DataInformation = WinSkattDialogs.PreviewDialog.DataInformation;

namespace WinSkattMainClass
{
    public partial class WinSkattMain : CoreMain.MainCore
    {
        

        #region CPrintSettingsManager class
        /// <summary>
        /// All members are static and build a new registry object on each call, so nothing is
        /// cached and each getter goes back to the registry.
        /// </summary>
        public class CPrintSettingsManager
        {
            /// <summary>
            /// Get the registry object that contains our print settings
            /// </summary>
            /// <returns></returns>
            public static ModifyRegistry GetRegistry()
            {
                // Each call returns a new object pointing at the same fixed subkey under
                // HKEY_CURRENT_USER, so the settings are kept per Windows user.
                return new ModifyRegistry()
                   {
                       BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser,
                       SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\installningar"
                   };
            }

            /// <summary>
            /// Initialize our print settings if not initialized
            /// </summary>
            public static void InitializeRegistry()
            {
                // Settings are checked in groups. If any key of a group is missing, the whole
                // group is rewritten with defaults, which also overwrites keys of that group that
                // did exist.
                ModifyRegistry registry = GetRegistry();
                bool notValid = false;
                            
                // Kolla om vi har utskrivningsfärgformat i registret
                notValid = false;
                string something = registry.Read("ColorFormat");
                if (something == null) notValid = true;
                if (notValid) SetColorFormat(ColorFormat.OnlyBlackOrWhite);

                // Kolla om vi har värden för marginalerna i registret
                notValid = false;
                // The six margin keys form one group, matching the six values that SetMargins
                // writes together.
                something = registry.Read("YMarginsPaper");
                if (something == null) notValid = true;
                something = registry.Read("YMarginsSKV");
                if (something == null) notValid = true;
                something = registry.Read("XMarginsPaperOdd");
                if (something == null) notValid = true;
                something = registry.Read("XMarginsPaperEven");
                if (something == null) notValid = true;
                something = registry.Read("XMarginsSKVOdd");
                if (something == null) notValid = true;
                something = registry.Read("XMarginsSKVEven");
                if (something == null) notValid = true;
                // All-zero margins make MarginsObject.IsEmpty true, so by default
                // ApplySettings_Margins leaves documents unchanged.
                if (notValid) SetMargins(new MarginsObject()
                {
                    YMarginsPaper = 0,
                    YMarginsSKV = 0,
                    XMarginsPaperOdd = 0,
                    XMarginsPaperEven = 0,
                    XMarginsSKVOdd = 0,
                    XMarginsSKVEven = 0
                });


                // Kolla om vi har lagt in värdet "Föreslå sida istället för blankett på utskriftsmenyn"
                notValid = false;
                // This group covers three of the four minor flags; Manual_duplex is handled
                // separately below.
                something = registry.Read("Foresla_sida_istallet_for_blankett_pa_utskriftsmenyn");
                if (something == null) notValid = true;
                something = registry.Read("Skriv_ut_pa_A3");
                if (something == null) notValid = true;
                something = registry.Read("Anvand_skrivarens_installningar");
                if (something == null) notValid = true;
                // Manual_duplex is not among the checked keys, but SetMinorVariables writes it
                // too. It is therefore reset to False whenever this group is rewritten.
                if (notValid) SetMinorVariables(new MinorVariablesObject()
                {
                    Foresla_sida_istallet_for_blankett_pa_utskriftsmenyn = false,
                    Skriv_ut_pa_A3 = false,
                    Anvand_skrivarens_installningar = false
                });

                // Kolla också om vi har lagt in manual_duplex på vägen
                notValid = false;
                // If the group above was complete, Manual_duplex may still be absent. It is
                // written on its own here so that GetMinorVariables can parse all four values.
                something = registry.Read("Manual_duplex");
                if (something == null) registry.Write("Manual_duplex", "False");


                // Kolla om vi har värden för inställningarna av skrivaren i registret
                notValid = false;
                // Orientation, duplex and tray for both paper sizes are checked as a single group.
                something = registry.Read("A4_Orientering");
                if (something == null) notValid = true;
                something = registry.Read("A4_Duplex");
                if (something == null) notValid = true;
                something = registry.Read("A4_Fack");
                if (something == null) notValid = true;
                something = registry.Read("A3_Orientering");
                if (something == null) notValid = true;
                something = registry.Read("A3_Duplex");
                if (something == null) notValid = true;
                something = registry.Read("A3_Fack");
                if (something == null) notValid = true;
                // Both paper sizes default to portrait and single-sided. Trays default to 0, the
                // value of Fack.Fack_1.
                if (notValid) SetPageDetails(new PageDetailsObject()
                {
                    A4_Orientering = PageDetailsObject.Orientering.Staende,
                    A4_Duplex = PageDetailsObject.Duplex.Enkelsidig,
                    A4_Fack = 0,
                    A3_Orientering = PageDetailsObject.Orientering.Staende,
                    A3_Duplex = PageDetailsObject.Duplex.Enkelsidig,
                    A3_Fack = 0
                });


                // Kolla om vi har värden för inställningarna av teckensnitt i registret
                notValid = false;
                // Bold, italic and text size form one group. A missing size alone resets the bold
                // and italic flags too.
                something = registry.Read("_fetstil");
                if (something == null) notValid = true;
                something = registry.Read("_kursiv");
                if (something == null) notValid = true;
                something = registry.Read("_textstorlek");
                if (something == null) notValid = true;
                // A text size of 0 is the stored default.
                if (notValid) SetTeckenSnittVariables(new TeckenSnittObject()
                {
                    isFetStil = false,
                    isKursiv = false,
                    textSize = 0
                });


                // Kolla om vi har värden för inställningarna av sidfoten i registret
                notValid = false;
                // All twelve footer keys, including the three free texts and the logo path, must
                // exist or the whole footer group is reset.
                something = registry.Read("alignment");
                if (something == null) notValid = true;
                something = registry.Read("showVersion");
                if (something == null) notValid = true;
                something = registry.Read("showDate");
                if (something == null) notValid = true;
                something = registry.Read("showClock");
                if (something == null) notValid = true;
                something = registry.Read("showPageNr");
                if (something == null) notValid = true;
                something = registry.Read("showLogotyp");
                if (something == null) notValid = true;
                something = registry.Read("skatteberakning");
                if (something == null) notValid = true;
                something = registry.Read("foljebrev");
                if (something == null) notValid = true;
                something = registry.Read("logoPath");
                if (something == null) notValid = true;
                something = registry.Read("footNotetext1");
                if (something == null) notValid = true;
                something = registry.Read("footNotetext2");
                if (something == null) notValid = true;
                something = registry.Read("footNotetext3");
                if (something == null) notValid = true;
                // Defaults in constructor order: left alignment; version, date and page number
                // shown; clock and logo hidden; the skatteberakning and foljebrev flags on; empty
                // logo path and texts.
                if (notValid) SetFootNoteVariables(new FootNoteVariables(FootNoteVariables.TextAlignment.Vansterstall, true, true, false, true, false, true, true, "", "", "", ""));

                
            }

            /// <summary>
            /// Changes the incoming fixedDocument to support our print settings
            /// </summary>
            /// <param name="fixedDocument">Being edited</param>
            /// <param name="type">What type is the incoming fixedDocument, print or preview</param>
            /// <returns></returns>
            public static FixedDocument ApplySettings(FixedDocument fixedDocument, string type)
            {
                // The A3 pass runs first. The margin pass then reads the first page of whatever
                // the A3 pass returns and skips itself when that page's PrintPageInfo reports A3.
                // Either pass may return its input unchanged or a new document.
                fixedDocument = ApplySettings_MinorVariables(fixedDocument, type);
                fixedDocument = ApplySettings_Margins(fixedDocument, type);
                return fixedDocument;
            }

            /// <summary>
            /// Change the minor variables of the print depending on user Settings
            /// </summary>
            /// <param name="fixedDocument">Current document to modify</param>
            /// <param name="type">Type of print, print or preview</param>
            /// <returns>Modified document</returns>
            public static FixedDocument ApplySettings_MinorVariables(FixedDocument fixedDocument, string type)
            {
                // First, let's get the print info of the first page
                FixedPage fixedPage = (fixedDocument.Pages[0].Child as FixedPage);
                // Only the first page's Tag decides whether the whole document is treated as A3. A
                // page without a PrintPageInfo tag counts as not A3. The document must have at
                // least one page.
                PrintPageInfo printPageInfo = (fixedPage.Tag as PrintPageInfo);

                // If we print onto A3 paper
                bool IsDoingA3PageThing = false;
                // The user setting is read from the registry here, so GetMinorVariables needs all
                // four keys to be present.
                if (GetMinorVariables().Skriv_ut_pa_A3 && printPageInfo != null && printPageInfo.IsA3)
                {
                    IsDoingA3PageThing = true;
                }
                // Unless both the A3 user setting and an A3 first page are present, the document
                // is returned as given.
                if (!IsDoingA3PageThing) return fixedDocument;
                // currentColumn alternates 0, 1, 0, 1 over the source pages, so each A3 sheet
                // receives two consecutive pages.
                int currentColumn = 0;
                FixedDocument tempDocument = new FixedDocument();
                PageContent pageContent = null;
                FixedPage fixedPageA3 = null;
                // The paginator keeps the standard page size from DataInformation, while each new
                // sheet is sized to the A3 dimensions below.
                tempDocument.DocumentPaginator.PageSize = new Size(DataInformation.PageSizeX, DataInformation.PageSizeY);

                for (int i = 0; i < fixedDocument.Pages.Count; i++)
                {
                    // A new A3 sheet starts whenever the column is back at 0. For example, source
                    // pages 0 and 1 go to the first sheet, and 2 and 3 to the second.
                    if (currentColumn == 0)
                    {
                        pageContent  = new PageContent();
                        fixedPageA3  = new FixedPage();
                        fixedPageA3.Width = DataInformation.A3PageSizeX;
                        fixedPageA3.Height = DataInformation.A3PageSizeY;
                        fixedPageA3.Cursor = Cursors.Arrow;
                        ((System.Windows.Markup.IAddChild)pageContent).AddChild(fixedPageA3);
                        tempDocument.Pages.Add(pageContent);
                    }
                    FixedPage child = fixedDocument.Pages[i].Child;
                    // Only the first child of each source page is carried over, and it is expected
                    // to be a Canvas. Its Tag marks SKV forms.
                    Canvas item = child.Children[0] as Canvas;

                    bool isSKVForm = false;

                    // Get the DpiX
                    System.Windows.Media.Matrix m = PresentationSource.FromVisual(Application.Current.MainWindow).CompositionTarget.TransformToDevice;
                    double DpiScaleX = m.M11;
                    double DpiScaleY = m.M22;

                    // Convert from millimetres to device-independent units
                    DpiScaleX = 96 / 25.4;
                    DpiScaleY = 96 / 25.4;

                    // A Canvas whose Tag text contains "SKV" takes the SKV margin set instead of
                    // the paper margin set.
                    if (item.Tag != null && item.Tag.ToString().Contains("SKV") ) isSKVForm = true;
                    
                    
                    Point thePoint = new Point();

                    // The first two source pages take odd-page margins (page 1), and all later
                    // pages take even-page margins (page 2).
                    if (i == 0 || i == 1)
                    {
                        thePoint = GetMargins(1, isSKVForm);
                    }
                    else
                    {
                        thePoint = GetMargins(2, isSKVForm);
                    }
                    // On pages after the first two, the X margin is negated, so a positive even
                    // margin shifts content left instead of right.
                    if (i == 0 || i == 1)
                    {
                        item.Margin = new Thickness(thePoint.X * DpiScaleX, thePoint.Y * DpiScaleY, 0, 0);
                    }
                    else
                    {
                        item.Margin = new Thickness((-1) * thePoint.X * DpiScaleX, thePoint.Y * DpiScaleY, 0, 0);
                    }

                    // The tag is read before the children are cleared. Each sheet ends up with the
                    // tag of the last page placed on it.
                    printPageInfo = child.Tag as PrintPageInfo;
                    item.UpdateLayout();
                    // Clearing detaches the Canvas from its old page. WPF lets an element have
                    // only one parent, so this must happen before adding it to the A3 sheet.
                    child.Children.Clear();
                    fixedPageA3.Children.Add(item);
                    fixedPageA3.Tag = printPageInfo;

                    // The Canvas is pinned at the sheet's top-left corner; all further placement
                    // comes from its margin and render transform.
                    FixedPage.SetLeft(item, 0);
                    FixedPage.SetTop(item, 0);

                    // After the 90-degree turn, the Canvas's height spans the sheet's X axis and
                    // its width spans the Y axis.
                    double itemWidth = item.Width;
                    double itemHeight = item.Height;

                    // The default placement rotates each page 90 degrees and moves it down by its
                    // height so it lies in the sheet. offsetY places the second page of a pair one
                    // page width further along.
                    double rotationAngle = 90;
                    // With a factor of 1, the scale step in the group has no effect on size.
                    double scaleFactor = 1;
                    double offsetX = itemHeight;
                    // Example: for a Canvas 794 units wide, the first page of a pair gets offsetY
                    // 0 and the second gets 794.
                    double offsetY = currentColumn * itemWidth;

                    // Fixed nudges apply only to the first four source pages: page 0 moves 25
                    // units up and page 1 moves 15 units down.
                    if (i == 0) offsetY -= 25;
                    if (i == 1) offsetY += 15;
                    
                    // Indices 2 and 3 are the second sheet. Pages from index 4 on keep the default
                    // 90-degree placement without any nudge.
                    if (i == 2 || i == 3)
                    {
                        // With any A3 duplex setting other than Enkelsidig, these pages turn 270
                        // degrees instead. That swings them into negative Y about the origin, so
                        // offsetY becomes (column + 1) times the width and offsetX becomes 0.
                        // Example: with width 794, index 2 (column 0) gets offsetY 794, then 774
                        // after the -20 nudge.
                        if (GetPageDetails().A3_Duplex != PageDetailsObject.Duplex.Enkelsidig)
                        {
                            rotationAngle = 270;
                            offsetY = (currentColumn + 1) * itemWidth;
                            offsetX = 0;
                        }
                        // These nudges apply whatever the duplex setting is.
                        if (i == 2) offsetY -= 20;
                        if (i == 3) offsetY += 20;
                    }

                    ScaleTransform scale = new ScaleTransform(scaleFactor, scaleFactor);
                    RotateTransform theRotate = new RotateTransform(rotationAngle);
                    
                    TranslateTransform translate = new TranslateTransform(offsetX, offsetY);
                    TransformGroup transformGroup = new TransformGroup();
                    
                    // A TransformGroup applies its children in order: scale, then rotate about the
                    // origin, then translate.
                    transformGroup.Children.Add(scale);
                    transformGroup.Children.Add(theRotate);
                    transformGroup.Children.Add(translate);
                    
                    item.RenderTransform = transformGroup;
                    // Origin (0,0) keeps the rotation about the top-left corner, which is the
                    // point the offsets above are computed for.
                    item.RenderTransformOrigin = new Point(0, 0);

                    item.UpdateLayout();
                    currentColumn++;
                    // The column wraps after 1, so an odd number of source pages leaves the second
                    // half of the last sheet empty.
                    if (currentColumn > 1)
                    {
                        currentColumn = 0;
                    }
                }
                // The returned document holds only the A3 sheets. The source pages have given up
                // their canvases.
                return tempDocument;
            }

            /// <summary>
            /// Rebuilds a print job page by page on fresh A4 pages so that each page's content can
            /// be shifted by the stored margins. It runs only when type contains "btnPrint", at
            /// least one margin is non-zero and the first page is not tagged A3; otherwise the
            /// input is returned unchanged.
            /// </summary>
            public static FixedDocument ApplySettings_Margins(FixedDocument fixedDocument, string type)
            {
                // First we abort if the type isn't print
                if (!type.Contains("btnPrint")) return fixedDocument;

                // then we abort if the margins is empty
                if (GetMargins().IsEmpty()) return fixedDocument;
                // And then we also abort if the document is A3
                FixedPage fixedPage_0 = (fixedDocument.Pages[0].Child as FixedPage);
                // After the A3 pass, the first page here is the first combined sheet, and its tag
                // is the one read.
                PrintPageInfo printPageInfo = (fixedPage_0.Tag as PrintPageInfo);
                if (printPageInfo != null && printPageInfo.IsA3) return fixedDocument;
                
                // Both the paginator and every new page use the standard page size from
                // DataInformation.
                FixedDocument tempDocument = new FixedDocument();
                tempDocument.DocumentPaginator.PageSize = new Size(DataInformation.PageSizeX, DataInformation.PageSizeY);

                for (int i = 0; i < fixedDocument.Pages.Count; i++)
                {
                    PageContent pageContent = new PageContent();
                    FixedPage fixedPageA4 = new FixedPage();
                    fixedPageA4.Width = DataInformation.PageSizeX;
                    fixedPageA4.Height = DataInformation.PageSizeY;
                    fixedPageA4.Cursor = Cursors.Arrow;
                    ((System.Windows.Markup.IAddChild)pageContent).AddChild(fixedPageA4);
                    tempDocument.Pages.Add(pageContent);


                    // Each source page is emptied into its new A4 page, so the output has exactly
                    // as many pages as the input.
                    FixedPage child = fixedDocument.Pages[i].Child;
                    
                    // First we hop over to each children in the fixedpage for moving them
                    while (child.Children.Count > 0)
                    {
                        // Children are taken from the front, removed, then added. This keeps their
                        // order and detaches each one before it gets its new parent.
                        Canvas item = child.Children[0] as Canvas;
                        // The source page's tag is copied to the new page below. A page with no
                        // children leaves printPageInfo at its previous value and never sets a
                        // tag.
                        printPageInfo = child.Tag as PrintPageInfo;
                        child.Children.RemoveAt(0);
                        fixedPageA4.Children.Add(item);
                    }

                    // We iterate through the current page's children and apply the margins
                    for (int ii = 0; ii < fixedPageA4.Children.Count; ii++) 
                    {
                        Canvas item = fixedPageA4.Children[0] as Canvas;

                        // Get the DpiX
                        System.Windows.Media.Matrix m = PresentationSource.FromVisual(Application.Current.MainWindow).CompositionTarget.TransformToDevice;
                        double DpiScaleX = m.M11;
                        double DpiScaleY = m.M22;

                        // Convert from millimetres to device-independent units
                        DpiScaleX = 96 / 25.4;
                        DpiScaleY = 96 / 25.4;
                        
                        fixedPageA4.Tag = printPageInfo;
                        
                        bool isSKVForm = false;
                        if (item.Tag != null && item.Tag.ToString().Contains("SKV")) isSKVForm = true;

                        // Page numbers start at 1, so index 0 is odd and uses the odd X margin,
                        // while index 1 uses the even one. For example, an SKV page at index 1
                        // gets (XMarginsSKVEven, YMarginsSKV), and a YMarginsPaper of 5 becomes a
                        // top margin of about 18.9 units.
                        Point theMargins = GetMargins(i + 1, isSKVForm);
                        item.Margin = new Thickness(theMargins.X * DpiScaleX, theMargins.Y * DpiScaleY, 0, 0);
                        
                        item.UpdateLayout();
                        
                    }
                    

                }

                // As in the A3 pass, the source pages are left empty.
                return tempDocument;
            }

            /// <summary>
            /// Sets the current color format that blanketts will print in
            /// </summary>
            /// <param name="colorFormat"></param>
            public static void SetColorFormat(ColorFormat colorFormat)
            {
                // Initiate the registry object
                ModifyRegistry registry = GetRegistry();

                // Parse the ColorFormat
                int val = (int)colorFormat;

                // Write to the registry
                registry.Write("ColorFormat", val.ToString());
            }

            /// <summary>
            /// Get the current color format that blanketts will print in
            /// </summary>
            /// <returns></returns>
            public static ColorFormat GetColorFormat()
            {
                // Initiate the registry object
                ModifyRegistry registry = GetRegistry();

                // Get the value from registry
                int val = Int32.Parse(registry.Read("ColorFormat"));

                // Return the val as a ColorFormat object
                return (ColorFormat)val;
            }

            /// <summary>
            /// Sets the current margins that will be printed
            /// </summary>
            /// <param name="marginsObject"></param>
            public static void SetMargins(MarginsObject marginsObject)
            {
                // Initiate the registry object
                ModifyRegistry registry = GetRegistry();

                // Write to the registry
                registry.Write("YMarginsPaper", marginsObject.YMarginsPaper.ToString());
                // Doubles are written with ToString and read back with Double.Parse, both in the
                // current culture. They round-trip as long as the culture does not change between
                // write and read.
                registry.Write("YMarginsSKV", marginsObject.YMarginsSKV.ToString());
                registry.Write("XMarginsPaperOdd", marginsObject.XMarginsPaperOdd.ToString());
                registry.Write("XMarginsPaperEven", marginsObject.XMarginsPaperEven.ToString());
                registry.Write("XMarginsSKVOdd", marginsObject.XMarginsSKVOdd.ToString());
                registry.Write("XMarginsSKVEven", marginsObject.XMarginsSKVEven.ToString());
            }

            /// <summary>
            /// Get the current margins that will be printed
            /// </summary>
            /// <returns></returns>
            public static MarginsObject GetMargins()
            {
                // Every key must exist: Double.Parse throws when Read gives null, which
                // InitializeRegistry prevents by writing defaults first.
                MarginsObject val = new MarginsObject();
                
                // Initiate the registry object
                ModifyRegistry registry = GetRegistry();

                // Get the values from registry
                val.YMarginsPaper     = Double.Parse(registry.Read("YMarginsPaper"));
                // Each value is read separately, so one unparsable entry fails the whole call.
                val.YMarginsSKV       = Double.Parse(registry.Read("YMarginsSKV"));
                val.XMarginsPaperOdd  = Double.Parse(registry.Read("XMarginsPaperOdd"));
                val.XMarginsPaperEven = Double.Parse(registry.Read("XMarginsPaperEven"));
                val.XMarginsSKVOdd    = Double.Parse(registry.Read("XMarginsSKVOdd"));
                val.XMarginsSKVEven   = Double.Parse(registry.Read("XMarginsSKVEven"));

                
                // Return the val as a MarginsObject
                return val;
            }

            /// <summary>
            /// Get the margins IF IT IS AN EVEN PAGE, then return the even margins, if not the odd margins, and SKV margins will overrite page number with only the X value
            /// </summary>
            /// <param name="pageNumber"></param>
            /// <param name="isSKV"></param>
            /// <returns></returns>
            public static Point GetMargins(int pageNumber, bool isSKV)
            {
                // First we check if its even or odd
                bool isEven = pageNumber % 2 == 0;


                // Set up the return value
                Point theMargins = new Point(0, 0);

                // now the content inside the margins
                MarginsObject margins = GetMargins();


                // Even page numbers use the even X margin and odd ones, including 1, use the odd X
                // margin; Y does not depend on parity. Example: page 3, not SKV, returns
                // (XMarginsPaperOdd, YMarginsPaper). Each call reads all six values from the
                // registry again.
                if (isSKV)
                {
                    // if SKV
                    theMargins.Y = margins.YMarginsSKV;
                    if (isEven)
                    {
                        // And even
                        theMargins.X = margins.XMarginsSKVEven;
                    }
                    else
                    {
                        // And odd
                        theMargins.X = margins.XMarginsSKVOdd;
                    }
                }
                else // if it is not SKV
                {
                    theMargins.Y = margins.YMarginsPaper;
                    if (isEven)
                    {
                        // And even
                        theMargins.X = margins.XMarginsPaperEven;
                    }
                    else
                    {
                        // And odd
                        theMargins.X = margins.XMarginsPaperOdd;
                    }
                }
                // and return the point
                return theMargins;
            }

            /// <summary>
            /// Sets the current MinorVariablesObject
            /// </summary>
            /// <param name="minorVariablesObject"></param>
            public static void SetMinorVariables(MinorVariablesObject minorVariablesObject)
            {
                // Initiate the registry object
                ModifyRegistry registry = GetRegistry();

                // Write to the registry
                registry.Write("Foresla_sida_istallet_for_blankett_pa_utskriftsmenyn"
                    , minorVariablesObject.Foresla_sida_istallet_for_blankett_pa_utskriftsmenyn.ToString());
                // Booleans are stored via bool.ToString as "True" or "False", which bool.Parse
                // reads back.
                registry.Write("Skriv_ut_pa_A3"
                    , minorVariablesObject.Skriv_ut_pa_A3.ToString());
                registry.Write("Anvand_skrivarens_installningar"
                    , minorVariablesObject.Anvand_skrivarens_installningar.ToString());
                // Manual_duplex is written along with the other three flags, so a caller that
                // leaves it unset stores False.
                registry.Write("Manual_duplex"
                    , minorVariablesObject.Manual_duplex.ToString());
            }

            /// <summary>
            /// Gets the current MinorVariablesObject
            /// </summary>
            /// <returns></returns>
            public static MinorVariablesObject GetMinorVariables()
            {
                // All four keys must be present, including Manual_duplex, which InitializeRegistry
                // ensures with a separate check.
                MinorVariablesObject val = new MinorVariablesObject();

                // Initiate the registry object
                ModifyRegistry registry = GetRegistry();

                // Get the values from registry
                val.Foresla_sida_istallet_for_blankett_pa_utskriftsmenyn
                    = bool.Parse(registry.Read("Foresla_sida_istallet_for_blankett_pa_utskriftsmenyn"));
                val.Skriv_ut_pa_A3
                    = bool.Parse(registry.Read("Skriv_ut_pa_A3"));
                val.Anvand_skrivarens_installningar
                    = bool.Parse(registry.Read("Anvand_skrivarens_installningar"));
                val.Manual_duplex
                    = bool.Parse(registry.Read("Manual_duplex"));
                

                // Return the val as a MinorVariablesObject
                return val;
            }

            /// <summary>
            /// Set the page details you have
            /// </summary>
            /// <param name="pageDetailsObject"></param>
            public static void SetPageDetails(PageDetailsObject pageDetailsObject)
            {
                // Initiate the registry object
                ModifyRegistry registry = GetRegistry();

                // Write to the registry
                registry.Write("A4_Orientering"
                    , ((int)pageDetailsObject.A4_Orientering).ToString());
                // Enums are stored as their integer values, and the trays are stored as plain
                // ints.
                registry.Write("A4_Duplex"
                    , ((int)pageDetailsObject.A4_Duplex).ToString());
                registry.Write("A4_Fack"
                    , pageDetailsObject.A4_Fack.ToString());
                registry.Write("A3_Orientering"
                    , ((int)pageDetailsObject.A3_Orientering).ToString());
                registry.Write("A3_Duplex"
                    , ((int)pageDetailsObject.A3_Duplex).ToString());
                registry.Write("A3_Fack"
                    , pageDetailsObject.A3_Fack.ToString());
            }

            /// <summary>
            /// Gets the page details you have
            /// </summary>
            /// <returns></returns>
            public static PageDetailsObject GetPageDetails()
            {
                // Every call parses all six keys, even when only one value is needed, as with
                // A3_Duplex in the A3 pass.
                PageDetailsObject val = new PageDetailsObject();

                // Initiate the registry object
                ModifyRegistry registry = GetRegistry();

                // Get the values from registry
                val.A4_Orientering = (PageDetailsObject.Orientering)int.Parse(registry.Read("A4_Orientering"));
                // Casting an int to an enum does not check its range, so an out-of-range stored
                // number comes back as an undefined enum value, not as an error.
                val.A4_Duplex = (PageDetailsObject.Duplex)int.Parse(registry.Read("A4_Duplex"));
                val.A4_Fack = int.Parse(registry.Read("A4_Fack"));
                val.A3_Orientering = (PageDetailsObject.Orientering)int.Parse(registry.Read("A3_Orientering"));
                val.A3_Duplex = (PageDetailsObject.Duplex)int.Parse(registry.Read("A3_Duplex"));
                val.A3_Fack = int.Parse(registry.Read("A3_Fack"));
                return val;
            }

            /// <summary>
            /// Set all settings related to TeckenSnitt
            /// </summary>
            /// <param name="teckensnittVariablesObject"></param>
            public static void SetTeckenSnittVariables(TeckenSnittObject teckensnittVariablesObject)
            {
                // Initiate the registry object
                ModifyRegistry registry = GetRegistry();

                // Write to the registry
                registry.Write("_fetstil", teckensnittVariablesObject.isFetStil.ToString());
                // Text size is stored as an int; InitializeRegistry writes 0 as the default.
                registry.Write("_kursiv", teckensnittVariablesObject.isKursiv.ToString());
                registry.Write("_textstorlek", teckensnittVariablesObject.textSize.ToString());
                
            }

            /// <summary>
            /// Get all settings related to TeckenSnitt
            /// </summary>
            /// <returns></returns>
            public static TeckenSnittObject GetTeckenSnittVariables()
            {
                // int.Parse and bool.Parse throw on a missing or malformed value, so
                // InitializeRegistry must have run first.
                TeckenSnittObject val = new TeckenSnittObject();

                // Initiate the registry object
                ModifyRegistry registry = GetRegistry();

                // Get the values from registry
                val.isFetStil = bool.Parse(registry.Read("_fetstil"));
                val.isKursiv = bool.Parse(registry.Read("_kursiv"));
                val.textSize = int.Parse(registry.Read("_textstorlek"));
                return val;
            }


            /// <summary>
            /// Set the FootNoteVariables
            /// </summary>
            /// <param name="footNoteVariables"></param>
            public static void SetFootNoteVariables(FootNoteVariables footNoteVariables)
            {
                // Initiate the registry object
                ModifyRegistry registry = GetRegistry();

                // Write to the registry
                registry.Write("alignment", ((int)footNoteVariables.alignment).ToString());
                // The alignment is stored as its int value; for example, Vansterstall is stored as
                // "2".
                registry.Write("showVersion", footNoteVariables.showVersion.ToString());
                registry.Write("showDate", footNoteVariables.showDate.ToString());
                registry.Write("showClock", footNoteVariables.showClock.ToString());
                registry.Write("showPageNr", footNoteVariables.showPageNr.ToString());
                registry.Write("showLogotyp", footNoteVariables.showLogotyp.ToString());
                registry.Write("skatteberakning", footNoteVariables.skatteberakning.ToString());
                registry.Write("foljebrev", footNoteVariables.foljebrev.ToString());
                // The logo path and the three texts are stored as given, with no conversion.
                registry.Write("logoPath", footNoteVariables.logoPath);
                registry.Write("footNotetext1", footNoteVariables.text1);
                registry.Write("footNotetext2", footNoteVariables.text2);
                registry.Write("footNotetext3", footNoteVariables.text3);
            }

            /// <summary>
            /// Get the FootNoteVariables
            /// </summary>
            /// <returns></returns>
            public static FootNoteVariables GetFootNoteVariables()
            {
                FootNoteVariables val = new FootNoteVariables();

                // Initiate the registry object
                ModifyRegistry registry = GetRegistry();

                // Only the enum and bool values are parsed. The logo path and texts are returned
                // exactly as read.
                val.alignment = (FootNoteVariables.TextAlignment)int.Parse(registry.Read("alignment"));
                val.showVersion = bool.Parse(registry.Read("showVersion"));
                val.showDate = bool.Parse(registry.Read("showDate"));
                val.showClock = bool.Parse(registry.Read("showClock"));
                val.showPageNr = bool.Parse(registry.Read("showPageNr"));
                val.showLogotyp = bool.Parse(registry.Read("showLogotyp"));
                val.skatteberakning = bool.Parse(registry.Read("skatteberakning"));
                val.foljebrev = bool.Parse(registry.Read("foljebrev"));
                val.logoPath = registry.Read("logoPath");
                val.text1 = registry.Read("footNotetext1");
                val.text2 = registry.Read("footNotetext2");
                val.text3 = registry.Read("footNotetext3");
                return val;
            }

            #region Holder-objects
            /// <summary>
            /// Holds one group of six margin values, later scaled by 96/25.4: a Y margin and odd
            /// and even X margins, each for plain paper and for SKV-tagged pages.
            /// </summary>
            public class MarginsObject
            {
                public double YMarginsPaper;
                public double YMarginsSKV;
                public double XMarginsPaperOdd;
                public double XMarginsPaperEven;
                public double XMarginsSKVOdd;
                public double XMarginsSKVEven;
                
                // Simple constructor
                public MarginsObject()
                {
                }

                // Values constructor
                public MarginsObject(double _YMarginsPaper, double _YMarginsSKV, double _XMarginsPaperOdd, double _XMarginsPaperEven, double _XMarginsSKVOdd, double _XMarginsSKVEven)
                {
                    this.YMarginsPaper   = _YMarginsPaper;
                    this.YMarginsSKV     = _YMarginsSKV;
                    this.XMarginsPaperOdd   = _XMarginsPaperOdd;
                    this.XMarginsPaperEven  = _XMarginsPaperEven;
                    this.XMarginsSKVOdd  = _XMarginsSKVOdd;
                    this.XMarginsSKVEven = _XMarginsSKVEven;
                }

                /// <summary>
                /// True only when all six values are exactly zero. Any non-zero value, negative
                /// included, lets ApplySettings_Margins run.
                /// </summary>
                public bool IsEmpty()
                {
                    if (YMarginsPaper == 0 && YMarginsSKV == 0 && XMarginsPaperOdd == 0 && XMarginsPaperEven == 0 && XMarginsSKVOdd == 0 && XMarginsSKVEven == 0) return true;
                    else return false;
                }
            }

            /// <summary>
            /// Holds printer choices per paper size as stored by SetPageDetails. A3_Duplex decides
            /// how the later A3 pages are turned in ApplySettings_MinorVariables.
            /// </summary>
            public class PageDetailsObject
            {
                public enum Orientering
                {
                    Staende = 0,
                    Liggande = 1,
                }
                public enum Duplex
                {
                    Enkelsidig = 0,
                    Dubbelsidig_pa_langsida = 1,
                    Dubbelsidig_pa_kortsida = 2,
                }
                /// <summary>
                /// Tray numbers 0 to 3 match the ints held in A4_Fack and A3_Fack.
                /// </summary>
                public enum Fack
                {
                    Fack_1 = 0,
                    Fack_2 = 1,
                    Kombifack = 2,
                    Manuell = 3,
                }

                public Orientering A4_Orientering;
                public Duplex A4_Duplex;
                public int A4_Fack;
                public Orientering A3_Orientering;
                public Duplex A3_Duplex;
                public int A3_Fack;

                // Simple constructor
                public PageDetailsObject()
                {
                }

                // Values constructor
                public PageDetailsObject(int _A4_Orientering, int _A4_Duplex, int _A4_Fack, int _A3_Orientering, int _A3_Duplex, int _A3_Fack)
                {
                    // The int arguments are cast to the enums without range checks.
                    this.A4_Orientering = (Orientering)_A4_Orientering;
                    this.A4_Duplex = (Duplex)_A4_Duplex;
                    this.A4_Fack = _A4_Fack;
                    this.A3_Orientering = (Orientering)_A3_Orientering;
                    this.A3_Duplex = (Duplex)_A3_Duplex;
                    this.A3_Fack = _A3_Fack;
                }
            }

            /// <summary>
            /// Holds the bold, italic and size values stored under _fetstil, _kursiv and
            /// _textstorlek.
            /// </summary>
            public class TeckenSnittObject
            {
                public bool isFetStil;
                public bool isKursiv;
                public int textSize;

                // Simple constructor
                public TeckenSnittObject()
                {
                }

                // values constructor
                public TeckenSnittObject(bool _isFetStil, bool _isKursiv, int _textSize)
                {
                    this.isFetStil = _isFetStil;
                    this.isKursiv = _isKursiv;
                    this.textSize = _textSize;
                }
            }

            /// <summary>
            /// Holds four flags. Skriv_ut_pa_A3 switches on the A3 pass in
            /// ApplySettings_MinorVariables.
            /// </summary>
            public class MinorVariablesObject
            {
                public bool Foresla_sida_istallet_for_blankett_pa_utskriftsmenyn;
                public bool Skriv_ut_pa_A3;
                public bool Anvand_skrivarens_installningar;
                public bool Manual_duplex;

                // Simple constructor
                public MinorVariablesObject()
                {
                }

                // Values constructor
                public MinorVariablesObject(bool _Foresla_sida_istallet_for_blankett_pa_utskriftsmenyn
                    , bool _Skriv_ut_pa_A3
                    , bool _Anvand_skrivarens_installningar
                    , bool _Manual_duplex)
                {
                    this.Foresla_sida_istallet_for_blankett_pa_utskriftsmenyn = _Foresla_sida_istallet_for_blankett_pa_utskriftsmenyn;
                    this.Skriv_ut_pa_A3 = _Skriv_ut_pa_A3;
                    this.Anvand_skrivarens_installningar = _Anvand_skrivarens_installningar;
                    this.Manual_duplex = _Manual_duplex;
                }
            }

            /// <summary>
            /// Holds the footer settings. The parameterless constructor leaves the strings null and
            /// the flags false, and GetFootNoteVariables then sets every field from the registry.
            /// </summary>
            public class FootNoteVariables
            {
                /// <summary>
                /// Values 0 to 3 are what SetFootNoteVariables writes to the alignment key.
                /// </summary>
                public enum TextAlignment
                {
                    Ingen = 0,
                    CenterStall = 1,
                    Vansterstall = 2,
                    Hogerstall = 3
                }

                public TextAlignment alignment;
                public bool showVersion;
                public bool showDate;
                public bool showClock;
                public bool showPageNr;
                public bool showLogotyp;
                public bool skatteberakning;
                public bool foljebrev;
                public string logoPath;
                public string text1;
                public string text2;
                public string text3;

                // Simple Constructor
                public FootNoteVariables()
                {
                }

                // Values constructor
                public FootNoteVariables(TextAlignment _alignment, bool _showVersion, bool _showDate, bool _showClock, bool _showPageNr, bool _showLogotyp, bool _skatteberakning, bool _foljebrev, string _logoPath, string _text1, string _text2, string _text3)
                {
                    this.alignment = _alignment;
                    this.showVersion = _showVersion;
                    this.showDate = _showDate;
                    this.showClock = _showClock;
                    this.showPageNr = _showPageNr;
                    this.showLogotyp = _showLogotyp;
                    this.skatteberakning = _skatteberakning;
                    this.foljebrev = _foljebrev;
                    this.logoPath = _logoPath;
                    this.text1 = _text1;
                    this.text2 = _text2;
                    this.text3 = _text3;
                }
            }

            #endregion
        }
        #endregion
    }
}
